/*
 * Runs the title screen and the in-game pause menu with Unity's immediate-mode GUI, and keeps
 * profiles, settings and achievements. Start reads PlayerPrefs, scans the Saves/ folders for
 * profiles, loads the language strings, the resolution list and the achievements. OnGUI then draws
 * each frame: sliding banners, the button column drawn by Menu, and the one side panel whose flag
 * is set, which ClosePannels clears. A new or loaded game goes through PrepareToStartGame, which
 * starts the hide animation; Update launches the mode stored in gameStarted once
 * animBarresHorizontalesProgress reaches zero. Achievement progress is kept in PlayerPrefs under
 * "HF" plus its index, and is mirrored to Steamworks when the manager's Initialized property is
 * true.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityScript.Lang;
using Boo.Lang.Runtime;

[System.Serializable]
public class MainMenu : MonoBehaviour {
	/// <summary>
	/// Set in Start from the GameObject named "- Music" when one exists in the scene.
	/// </summary>
	private Music scriptMusic;
	/// <summary>
	/// Timer component on the same GameObject, holding the named cooldowns used here: "HFDisplays",
	/// "Hold", "HoldDown", "RepeatBut" and "Credits".
	/// </summary>
	private Timer Timers;
	/// <summary>
	/// Stays typed as object: its Initialized property is read through
	/// UnityRuntimeServices.GetProperty, and every Steamworks call is made only when both the
	/// object and that property convert to true.
	/// </summary>
	private object steamManager;
	private bool isEditor;
	/// <summary>
	/// Copied from StaticVariables.demo. When set, it hides the achievements button, turns every
	/// achievement method into a no-op, picks imageTitre[1] and shows the store button.
	/// </summary>
	private bool demo;
	/// <summary>
	/// True when this menu runs as the pause menu over gameplay. It changes the button set, the way
	/// the banners are grouped, and whether player objects are told to reload their preferences.
	/// </summary>
	public bool inGame;
	/// <summary>
	/// Whether the menu is on screen. Update clears it only after the hide animation has brought
	/// the horizontal bars back to zero.
	/// </summary>
	public bool displayed = true;
	public GameObject playerToInst;
	/// <summary>
	/// Set while the credits scroll: Update advances posGenerique and OnGUI draws the text.
	/// </summary>
	private bool generique;
	/// <summary>
	/// Scroll offset of the credits in pixels, raised by one on each "Credits" cooldown tick.
	/// </summary>
	private int posGenerique;
	private string creditsTxt;
	private float sh;
	private float sw;
	/// <summary>
	/// Rebuilt by Menu every frame. ArenaUI, NewGameUI, OptionsUI and ControlsUI centre themselves
	/// in it, so those panels have to run after Menu has set it in the same frame.
	/// </summary>
	private Rect subWindow;
	public Texture2D cursorTexture;
	public Texture2D emptyTextureCursor;
	public Texture2D[] imageTitre;
	public Texture2D[] steamLogo;
	public Texture2D colonneTexture;
	public Texture2D bandeauTexture;
	public Texture2D fondMenuPannel;
	public Texture2D fondMenuClair;
	public Texture2D basMenuVertical;
	public GUISkin skinMenu;
	public GUISkin skinOptions;
	public GUISkin skinNewGame;
	public GUISkin skinLoadGame;
	public GUISkin hoverBoxSkin;
	public GUISkin generiqueSkin;
	/// <summary>
	/// Panel flags. Menu shows options, controls, new game and arena in that order of priority, one
	/// at a time; load and achievements are drawn from other places. ClosePannels clears them all.
	/// </summary>
	private bool loadPannel;
	private bool optionsPannel;
	private bool controlsDisplayed;
	private bool arenaDisplayed;
	private bool hfDisplayed;
	private bool multiPannel;
	private bool menuDisplayed = true;
	private bool choixPersoDisplayed;
	/// <summary>
	/// "Solo", "Arena" or "LoadGame", set by PrepareToStartGame and read by Update once the hide
	/// animation has finished.
	/// </summary>
	private string gameStarted;
	private string playerName = string.Empty;
	/// <summary>
	/// Gates the Continue button in Menu. DeleteProfile clears it when the deleted profile is the
	/// current playerName.
	/// </summary>
	private bool canContinue;
	private string sContinuer;
	private string sEnTantQue;
	private string sArene;
	/// <summary>
	/// Typed object because it is passed to GUI.Button and GUI.Label through
	/// UnityRuntimeServices.Invoke, not by a direct call.
	/// </summary>
	private object sHF;
	private string sNouvellePartie;
	private string sOptions;
	private string sControls;
	private string sCommentJouer;
	private string sChargerPartie;
	private string sQuitter;
	/// <summary>
	/// Two captions: index 0 for a fresh profile, index 1 for overwriting an existing one.
	/// </summary>
	private string[] sCommencer;
	private string sCommencerMP;
	private string sCommencerArene;
	private string sNomPersonnage;
	private string sDeleteProfile;
	private string sWarning;
	private string sHaut;
	private string sBas;
	private string sGauche;
	private string sDroite;
	private string sAction;
	private string sInventaire;
	private string sFeuilleDePersonnage;
	private string sRetourAuJeu;
	private string sMenuPrincipal;
	/// <summary>
	/// 1 selects French and any other value selects English. It also indexes the Achievement names
	/// and descriptions arrays, which hold English at 0 and French at 1.
	/// </summary>
	private int language;
	/// <summary>
	/// The three volumes use the slider range 0 to 10, truncated to int, with 5 as the default.
	/// </summary>
	private int volumeSound = 5;
	private int volumeMusic = 5;
	private int volumeVoice = 5;
	private int contrast = 5;
	private int luminosity = 5;
	/// <summary>
	/// Controls tab: 0 is keyboard bindings, 1 is mouse settings.
	/// </summary>
	private int ongletControls;
	/// <summary>
	/// Settings tab: 0 game, 1 audio, 2 graphics. It also sets how many rows OptionsUI draws.
	/// </summary>
	private int ongletSettings;
	/// <summary>
	/// 1 means not inverted and -1 means inverted, so it can be used directly as a sign.
	/// </summary>
	private int mouseInversion = 1;
	/// <summary>
	/// Sensitivities go from 1 to 10 on the sliders and are rounded to one decimal place in
	/// ControlsUI.
	/// </summary>
	private float mouseSensitivityX = (float)5.2;
	private float mouseSensitivityY = (float)5.2;
	/// <summary>
	/// 1 makes every Cursor.SetCursor call use CursorMode.ForceSoftware; 0 uses CursorMode.Auto.
	/// </summary>
	private int softwareCursor;
	/// <summary>
	/// When nonzero in game, OnGUI draws cursorTexture itself at the mouse position, on top of
	/// everything else.
	/// </summary>
	private int forceCursorDisplay;
    [HideInInspector]
    public bool cursorIsDisplayed;
    /// <summary>
    /// Keyboard bindings page, 0 or 1, at 13 bindings per page.
    /// </summary>
    private int controlsPage;
	public GUISkin cSkin;
	/// <summary>
	/// Index into resolutions. The arrows in the graphics tab move it, and it is written to
	/// PlayerPrefs only when Apply is pressed.
	/// </summary>
	private int resoElemSelected;
	private Vector2 resolutionScreen = new Vector2((float)1152, (float)864);
	/// <summary>
	/// Entry 0 is always the 1152x864 minimum. In a build it is followed by every screen mode
	/// larger in both dimensions.
	/// </summary>
	private Resolution[] resolutions;
	private bool fullscreen;
	/// <summary>
	/// Names of the subdirectories of Saves/, as rebuilt by GetProfiles, except names containing
	/// '%'.
	/// </summary>
	public UnityScript.Lang.Array profiles = new UnityScript.Lang.Array();
	/// <summary>
	/// Texture palette shared by every panel and picked by index. The indices used here run up to
	/// 15, so the inspector array must be at least that long.
	/// </summary>
	public Texture2D[] squares;
	/// <summary>
	/// Each of the three progress values is read as a percentage: a GUI group is offset by screen
	/// width or height divided by 100 and multiplied by the value, so 0 is fully off-screen and 100
	/// is in place.
	/// </summary>
	public float animMenuVerticaleProgress;
	public float animMenuHorizontaleProgress;
	public float animBarresHorizontalesProgress;
	/// <summary>
	/// Set while a hide has been requested and its animation has not finished. It blocks
	/// DisplayMenuAnimation and lets Update launch the pending game.
	/// </summary>
	private bool mustBeHidden;
	private UnityScript.Lang.Array achievements;
	/// <summary>
	/// Frame behind an achievement icon: [0] while locked, [1] once progress reaches its target.
	/// </summary>
	public Texture2D[] hfCaseTextures;
	private Texture2D[] hfTextures;
	private string[] hfNamesFr;
	private string[] hfNamesEn;
	private string[] hfDescriptionFr;
	private string[] hfDescriptionEn;
	private bool[] hfBools;
	/// <summary>
	/// Index of the achievement shown in the pop-up, or -1 when no pop-up is shown.
	/// </summary>
	private int displayedHF = -1;
	/// <summary>
	/// Upward slide of the pop-up in pixels. Update eases it from 0 toward 120.
	/// </summary>
	private float displayedHFPosY;
	/// <summary>
	/// Opacity of the pop-up. It fades toward 0 after the display time and is reset to 1 for the
	/// next pop-up.
	/// </summary>
	private float alphaHF = 1;
	/// <summary>
	/// Three-texture palette passed to Tooltip for the pop-up box, in the same order as the default
	/// squares 0, 1 and 9.
	/// </summary>
	public Texture2D[] squaresBlueHF;
	public Texture achievementTexture;
	/// <summary>
	/// Step of the new game screen: 0 to 2 are the three questions and 3 is the confirmation page.
	/// </summary>
	private int selectedQuestion;
	/// <summary>
	/// Answer to each question, 0 to 2, or -1 while unanswered. StartNewGame hands it to
	/// StaticVariables for a solo game.
	/// </summary>
	private int[] questionsReplies;
	/// <summary>
	/// Row selected in the load panel, or -1 when none is selected. Clicking the selected row again
	/// clears it.
	/// </summary>
	private int loadProfileSelected = -1;
	private bool deleteProfileMode;
	/// <summary>
	/// Fill of the delete-by-holding bar, from 0 to 100. LoadGameUI raises it and Update drains it
	/// after the button is released.
	/// </summary>
	private int holdDeleteProfile;

	/// <summary>
	/// Holds one achievement. names and descriptions are [English, French] pairs indexed by
	/// language. progress.x is the current count and progress.y the target, and the achievement
	/// counts as unlocked exactly when x equals y.
	/// </summary>
	[System.Serializable]
	private class Achievement
	{
		public string[] names;
		public string[] descriptions;
		public Texture2D texture;
		public Vector2 progress;
		/// <summary>
		/// Kept from the constructor. Step-by-step progress itself goes through ProgressHF(int,
		/// int), which records each step in PlayerPrefs.
		/// </summary>
		public bool bySteps;

		public Achievement(string nameEn, string descEn, string nameFr, string descFr, int maxProgress, bool byStepsR)
		{
			this.names = new string[] { nameEn, nameFr };
			this.descriptions = new string[] { descEn, descFr };
			this.progress = new Vector2();
			// A target of 1 or less, including 0 or a negative value, is stored as 1, so a single
			// ProgressHF call unlocks such an achievement.
			if (maxProgress > 1)
			{
				this.progress.y = (float)maxProgress;
			}
			else
			{
				this.progress.y = (float)1;
			}
			this.bySteps = byStepsR;
		}

		public virtual void SetTexture(Texture2D textureR)
		{
			// A null or destroyed texture is ignored, so a missing "hf" resource leaves the
			// previous texture, which starts as null.
			if (textureR)
			{
				this.texture = textureR;
			}
		}
	}

	///////////////////////////////////////////////////////////
	public virtual IEnumerator Start()
	{
		// Start runs as a coroutine. Everything before the yield runs in the first frame: it
		// registers this menu in StaticVariables.mainMenu, applies the cursor preferences,
		// prepares profiles, language, volumes, resolution and quality settings, and loads the
		// achievements.
		this.demo = StaticVariables.demo;
		this.steamManager = StaticVariables.GetSteamManager();
		StaticVariables.mainMenu = this;
		this.Timers = (Timer)this.GetComponent(typeof(Timer));
		this.isEditor = Application.isEditor;
		this.softwareCursor = PlayerPrefs.GetInt("ForceSoftwareCursor", 0);
		this.mouseInversion = PlayerPrefs.GetInt("MouseInversion", 1);
		this.forceCursorDisplay = PlayerPrefs.GetInt("ForceCursorDisplay", 0);
		// The cursor mode chosen here is also chosen again by ShowCursor every time the cursor is
		// shown or hidden.
		if (this.softwareCursor == 1)
		{
			Cursor.SetCursor(this.cursorTexture, Vector2.zero, CursorMode.ForceSoftware);
		}
		else
		{
			Cursor.SetCursor(this.cursorTexture, Vector2.zero, CursorMode.Auto);
		}
		// Creating Saves/ first keeps Directory.GetDirectories in GetProfiles from throwing on a
		// first run; the call does nothing when the folder already exists.
		Directory.CreateDirectory("Saves/");
		// The three character questions start unanswered. NewGameUI shows the next arrow only
		// after an answer other than -1 is chosen.
		this.questionsReplies = new int[3] { -1, -1, -1 };
		this.GetProfiles();
		if ((bool)GameObject.Find("- Music"))
		{
			this.scriptMusic = (Music)GameObject.Find("- Music").GetComponent("Music");
		}
		// The Steam persona name becomes the default player name when IsAValidName returns
		// anything but 0. That accepts both a free name (1) and a name that is already a profile
		// (-1).
		if (RuntimeServices.ToBool(this.steamManager) && RuntimeServices.ToBool(UnityRuntimeServices.GetProperty(this.steamManager, "Initialized")))
		{
			string steamName = Steamworks.SteamFriends.GetPersonaName();
			if (this.IsAValidName(steamName) != 0)
			{
				this.playerName = steamName;
			}
		}
		// On first launch the language is taken from the system: any SystemLanguage name
		// containing "French" gives 1, and anything else gives 0.
		if (!PlayerPrefs.HasKey("Language"))
		{
			string sysLang = Application.systemLanguage.ToString();
			if (sysLang.Contains("French"))
			{
				PlayerPrefs.SetInt("Language", 1);
			}
			else
			{
				PlayerPrefs.SetInt("Language", 0);
			}
		}
		// The language has to be set before GetLanguage, which fills every caption from it.
		this.language = PlayerPrefs.GetInt("Language", 0);
		this.GetLanguage();
		this.volumeSound = PlayerPrefs.GetInt("VolumeSound", 5);
		this.volumeMusic = PlayerPrefs.GetInt("VolumeMusic", 5);
		this.volumeVoice = PlayerPrefs.GetInt("VolumeVoice", 5);
		this.contrast = PlayerPrefs.GetInt("Contrast", 5);
		this.luminosity = PlayerPrefs.GetInt("Luminosity", 5);
		this.mouseSensitivityX = PlayerPrefs.GetFloat("MouseSensitivityX", (float)5.2);
		this.mouseSensitivityY = PlayerPrefs.GetFloat("MouseSensitivityY", (float)5.2);
		// ResolutionList also applies the saved resolution with Screen.SetResolution, except in
		// the editor, where it returns early.
		this.ResolutionList();
		QualitySettings.antiAliasing = PlayerPrefs.GetInt("MSAA", 0);
		// The saved shadow setting is a step of 75 units: 0, 1 and 2 give distances of 0, 75 and
		// 150. Here a missing key counts as 1, so 75.
		QualitySettings.shadowDistance = (float)(PlayerPrefs.GetInt("ShadowDistance", 1) * 75);
		GUIStyle listStyle = new GUIStyle();
		listStyle.normal.textColor = Color.white;
		Texture2D tex = new Texture2D(2, 2);
		Color[] colors = new Color[4];
		for (int c = 0; c < colors.Length; c++)
		{
			colors[c] = Color.white;
		}
		tex.SetPixels(colors);
		tex.Apply();
		listStyle.hover.background = tex;
		listStyle.onHover.background = tex;
		listStyle.padding.left = listStyle.padding.right = listStyle.padding.top = listStyle.padding.bottom = 4;
		// SetAchievements loads progress from PlayerPrefs and then syncs with Steamworks, so the
		// achievement grid and pop-ups can be used once Start has passed this point.
		this.SetAchievements();
		// WaitForSeconds counts scaled time. Setting the time scale back to 1 first makes sure the
		// 0.3 s wait ends even if a previous scene left time frozen.
		Time.timeScale = (float)1;
		yield return new WaitForSeconds(0.3f);
		// After the delay, a title screen that is flagged as not displayed plays its show
		// animation. A pause menu stays hidden until it is opened.
		if (!this.displayed && !this.inGame)
		{
			this.DisplayMenuAnimation(true);
		}
		if (!this.inGame)
		{
			this.cursorIsDisplayed = true;
		}
	}

	public virtual void Update()
	{
		// The hide animation is over once the horizontal bars are back at exactly 0. Only then is
		// the menu marked hidden and the pending mode launched, so a game never starts while the
		// menu is still sliding away.
		if (this.displayed && this.mustBeHidden && this.animBarresHorizontalesProgress == 0f)
		{
			this.displayed = false;
			this.mustBeHidden = false;
			if (this.gameStarted == "Solo" || this.gameStarted == "Arena")
			{
				// Solo and Arena both go through StartNewGame, which branches on gameStarted
				// itself.
				this.StartCoroutine(this.StartNewGame());
			}
			else if (this.gameStarted == "LoadGame")
			{
				// A loaded game creates the player prefab at the menu's own position and names its
				// profile. StartCoroutine runs SaveLoad.Start up to its first yield before
				// LoadSavedGame is called on the next line.
				GameObject player = Instantiate(this.playerToInst, this.transform.position, Quaternion.identity);
				((Stats)player.GetComponent(typeof(Stats))).profileName = this.playerName;
				this.StartCoroutine(((SaveLoad)player.GetComponent(typeof(SaveLoad))).Start());
				((SaveLoad)player.GetComponent(typeof(SaveLoad))).LoadSavedGame();
			}
		}
		if (this.generique)
		{
			this.Generique();
		}
		// Pop-up timing: the slide eases 5% per frame toward 120 px. Starting from 0, it passes
		// 118 after about 80 frames (0.95 to the power of 80 is about 1/60). After that, once the
		// "HFDisplays" cooldown of 7 s passes, the opacity eases 10% per frame toward 0, and below
		// 0.1 the pop-up is cleared and reset.
		if (this.displayedHF != -1)
		{
			this.displayedHFPosY = Mathf.Lerp(this.displayedHFPosY, (float)120, (float)0.05);
			if (!(this.displayedHFPosY < 118) && this.Timers.Cooldown("HFDisplays", 7f))
			{
				this.alphaHF = Mathf.Lerp(this.alphaHF, (float)0f, (float)0.1);
				if (!(this.alphaHF >= 0.1f))
				{
					this.displayedHFPosY = (float)0;
					this.displayedHF = -1;
					this.alphaHF = (float)1;
				}
			}
		}
		// Drains the delete bar after the button is released. Once the 1 s "Hold" check passes, it
		// loses 2 on each 0.05 s "HoldDown" tick. A full bar of 100 therefore empties in 50 ticks,
		// about 2.5 s. LoadGameUI resets both timers while the button is held, which stops this.
		if (this.holdDeleteProfile > 0 && this.Timers.Cooldown("HoldDown", (float)0.05) && this.Timers.Cooldown("Hold", (float)1))
		{
			this.holdDeleteProfile -= 2;
			this.Timers.Reset("HoldDown");
		}
		// F5 rescans Saves/ so folders added or removed outside the game show up without a
		// restart.
		if (Input.GetKeyDown(KeyCode.F5))
		{
			this.GetProfiles();
		}
	}

	public virtual void ResolutionList()
	{
		// Debug switch: every print in this method is guarded by it.
		bool show = default;
		this.resolutions = new Resolution[0];
		// The saved size is read before the list is built. When there is no saved size, the
		// current desktop resolution is used.
		int w = PlayerPrefs.GetInt("ScreenResolutionX", Screen.currentResolution.width);
		int h = PlayerPrefs.GetInt("ScreenResolutionY", Screen.currentResolution.height);
		int count;
		count = (int)default;
		if (show) MonoBehaviour.print("################################################");
		Resolution minResolution = default(Resolution);
		minResolution.width = 1152;
		minResolution.height = 864;
		// The 1152x864 minimum always becomes entry 0, so the list is never empty and index 0 is
		// always valid.
		resolutions = CPush.Push(minResolution, resolutions, false);
		// In the editor the list keeps only the minimum, and the saved resolution is not applied.
		if (Application.isEditor)
		{
			return;
		}
		int i = 0;
		for (; i < Extensions.get_length(Screen.resolutions); i++)
		{
			// Both dimensions must be strictly larger than the minimum. 1152x864 itself and a mode
			// such as 1920x864 are left out, so the minimum appears only once.
			if (Screen.resolutions[i].width > 1152 && Screen.resolutions[i].height > 864)
			{
				resolutions = CPush.Push(Screen.resolutions[i], resolutions, false);
				count++;
				if (show) MonoBehaviour.print("ACCEPTED Resolution -> " + Screen.resolutions[i]);
			}
			else if (show) MonoBehaviour.print("REFUSED Resolution -> " + Screen.resolutions[i]);
		}
		if (show) MonoBehaviour.print("Listing resolution\n_______________");
		this.resoElemSelected = 0;
		i = 0;
		bool isGoingToBeSelected;
		bool isGoingToBeSelected2;
		// Selects the entry matching the saved width and height. When several modes share the same
		// size at different refresh rates, the last match wins. When nothing matches, index 0
		// stays selected.
		for (; i < Extensions.get_length(this.resolutions); i++)
		{
			isGoingToBeSelected = w == Mathf.RoundToInt((float)this.resolutions[i].width);
			isGoingToBeSelected2 = h == Mathf.RoundToInt((float)this.resolutions[i].height);
			if (isGoingToBeSelected)
			{
				if (isGoingToBeSelected2)
				{
					this.resoElemSelected = i;
				}
			}
		}
		if (show) MonoBehaviour.print("################################################");
		// Applies the saved size and keeps the current fullscreen state. The Fullscreen preference
		// is applied separately by OptionsUI.
		Screen.SetResolution(w, h, Screen.fullScreen);
	}

	public virtual void GetLanguage()
	{
		// Fills every caption for the current language. Any value other than 1 gives English.
		// LanguageChanged calls this again, so captions switch as soon as the language changes.
		this.sCommencer = new string[2];
		if (this.language == 1)
		{
			this.sContinuer = "Continuer";
			this.sEnTantQue = "En tant que ";
			this.sNouvellePartie = "Nouvelle partie";
			this.sChargerPartie = "Charger une partie";
			this.sOptions = "Options";
			this.sControls = "Contrôles";
			this.sArene = "Arène";
			this.sHF = "Hauts faits";
			this.sQuitter = "Quitter";
			this.sCommencer[0] = "Commencer l'aventure en tant que ";
			this.sCommencer[1] = "Continuer en écrasant le profil ";
			this.sCommencerMP = "Commencer";
			this.sCommencerArene = "Commencer en tant que ";
			this.sNomPersonnage = "Nom:";
			this.sDeleteProfile = "Supprimer la partie";
			this.sWarning = "! Attention, ce profil existe déja !";
			this.sHaut = "Haut";
			this.sBas = "Bas";
			this.sGauche = "Gauche";
			this.sDroite = "Droite";
			this.sAction = "Action";
			this.sInventaire = "Inventaire";
			this.sFeuilleDePersonnage = "Feuille de personnage";
			this.sMenuPrincipal = "Menu principal";
			this.sRetourAuJeu = "Retour au jeu";
		}
		else
		{
			this.sContinuer = "Continue";
			this.sEnTantQue = "As ";
			this.sNouvellePartie = "New game";
			this.sChargerPartie = "Load game";
			this.sOptions = "Settings";
			this.sControls = "Controls";
			this.sArene = "Arena";
			this.sHF = "Achievements";
			this.sQuitter = "Quit";
			this.sCommencer[0] = "Begin your quest as ";
			this.sCommencer[1] = "Start the game and replace the profile ";
			this.sCommencerMP = "Start";
			this.sCommencerArene = "Start as ";
			this.sNomPersonnage = "Name:";
			this.sDeleteProfile = "Delete this save";
			this.sWarning = "! Caution, this profile already exists  !";
			this.sHaut = "Up";
			this.sBas = "Down";
			this.sGauche = "Left";
			this.sDroite = "Right";
			this.sAction = "Action";
			this.sInventaire = "Inventory";
			this.sFeuilleDePersonnage = "Character sheet";
			this.sMenuPrincipal = "Main menu";
			this.sRetourAuJeu = "Back to game";
		}
	}
	///////////////////////////////////////////////////////////
	public virtual void OnGUI()
	{
		// Draws the menu in layers: background, sliding banners, achievements, button column and
		// version label, then the achievement pop-up and the forced cursor. mX is 400, the left
		// edge passed to the credits so they sit to the right of the button column.
		int dW = 300;
		int mX = 100 + dW;
		if (this.generique)
		{
			this.GeneriqueGUI(mX);
		}
		Vector2 iBSquare = default(Vector2);
		int bannerPosY = 0;
		int bannerHeight = 0;
		int backgroundSize = 0;
		// The background is a square of at least 1600 px, grown to the larger screen side so it
		// always covers the screen, and centred. For example 1920x1080 gives a 1920 px square
		// drawn from y = -420.
		if (this.displayed || !this.inGame)
		{
			this.sw = (float)Screen.width;
			this.sh = (float)Screen.height;
			iBSquare = new Vector2((float)256, (float)65);
			bannerPosY = 50;
			// Banner height is 50 + 65 - 16 = 99 px.
			bannerHeight = (int)(bannerPosY + iBSquare.y - (float)16);
			backgroundSize = 1600;
			if (backgroundSize < Screen.width)
			{
				backgroundSize = Screen.width;
			}
			if (backgroundSize < Screen.height)
			{
				backgroundSize = Screen.height;
			}
			// In game, the first background copy is clipped into a top strip that slides down from
			// -99 px as the bar progress goes from 0 to 100: at 50 it sits at -49.5. The group is
			// closed below, and because inGame is true here, this only happens when displayed is
			// true, so BeginGroup and EndGroup stay paired.
			if (this.inGame)
			{
				GUI.BeginGroup(new Rect((float)0, -bannerHeight + bannerHeight / 100f * this.animBarresHorizontalesProgress, this.sw, (float)bannerHeight));
			}
			GUI.DrawTexture(new Rect((float)(Screen.width / 2 - backgroundSize / 2), (float)(Screen.height / 2 - backgroundSize / 2), (float)backgroundSize, (float)backgroundSize), this.fondMenuClair);
		}
		if (this.displayed)
		{
			if (this.inGame)
			{
				GUI.EndGroup();
				// Bottom strip in game: it rises from the screen bottom by 99/100 px per percent
				// of progress and shows a second clipped copy of the background.
				GUI.BeginGroup(new Rect((float)0, this.sh - bannerHeight / 100f * this.animBarresHorizontalesProgress, this.sw, (float)bannerHeight));
				GUI.DrawTexture(new Rect((float)(Screen.width / 2 - backgroundSize / 2), (float)(Screen.height / 2 - backgroundSize / 2), (float)backgroundSize, (float)backgroundSize), this.fondMenuClair);
				GUI.EndGroup();
			}
			// The top banner row slides in from the right: x = sw - sw/100 * progress, which is
			// off-screen at 0 and in place at 100.
			GUI.BeginGroup(new Rect(this.sw - this.sw / 100f * this.animBarresHorizontalesProgress, (float)0, this.sw, this.sh));
			int i;
			Vector2 bannerTexPos;
			Rect lP;
			Color guiColor;
			if (!this.inGame)
			{
				guiColor = GUI.color;
				guiColor.a = 0.8f;
				GUI.color = guiColor;
				GUI.DrawTexture(new Rect((float)0, (float)0, (float)Screen.width, (float)(bannerPosY + 20)), this.squares[6]);
				guiColor = GUI.color;
				guiColor.a = 1f;
				GUI.color = guiColor;
			}
			// Tiles of 256 px are repeated to cover the width plus one. At 1920 px the loop runs
			// while i < 8.5, which gives 9 tiles covering 2304 px.
			for (i = 0; i < this.sw / iBSquare.x + 1; i++)
			{
				GUI.DrawTexture(new Rect((i * iBSquare.x), (float)bannerPosY, (float)iBSquare.x, (float)iBSquare.y), this.bandeauTexture);
			}
			GUI.EndGroup();
			// The bottom banner row slides in from the left, mirroring the top row.
			GUI.BeginGroup(new Rect(-this.sw + this.sw / 100f * this.animBarresHorizontalesProgress, (float)0, this.sw, this.sh));
			if (!this.inGame)
			{
				guiColor = GUI.color;
				guiColor.a = 0.8f;
				GUI.color = guiColor;
				GUI.DrawTexture(new Rect((float)0, this.sh - bannerPosY - 20, (float)Screen.width, (float)(bannerPosY + 20)), this.squares[6]);
				guiColor = GUI.color;
				guiColor.a = 1f;
				GUI.color = guiColor;
			}
			for (i = 0; i < this.sw / iBSquare.x + 1; i++)
			{
				GUI.DrawTexture(new Rect((i * iBSquare.x), this.sh - bannerPosY - iBSquare.y, (float)iBSquare.x, (float)iBSquare.y), this.bandeauTexture);
			}
			GUI.EndGroup();
			// Achievements are drawn before Menu, so the button column and its sliding group end
			// up on top of the achievement window.
			if (this.hfDisplayed)
			{
				this.AchievementsUI();
			}
			if (this.menuDisplayed)
			{
				this.Menu();
			}
			if (this.displayed)
			{
				GUI.Label(new Rect((float)(Screen.width - 100 - 15), (float)(Screen.height - 50 - 15), (float)100, (float)50), "v1.3.3");
				if (this.demo)
				{
					bannerTexPos = new Vector2((float)180, (float)45);
					lP = new Rect((float)(Screen.width - 150 - bannerTexPos.x), (float)(Screen.height - 15 - bannerTexPos.y), (float)bannerTexPos.x, (float)bannerTexPos.y);
					// The button has empty text and the tooltip "Steam". GUI.tooltip equals that
					// string while the mouse is over it, which chooses between the hover logo and
					// the normal logo drawn over the button.
					if (GUI.Button(lP, new GUIContent(string.Empty, "Steam")))
					{
						Application.OpenURL("http://store.steampowered.com/app/589470/");
					}
					if (GUI.tooltip == "Steam")
					{
						GUI.DrawTexture(lP, this.steamLogo[1]);
					}
					else
					{
						GUI.DrawTexture(lP, this.steamLogo[0]);
					}
				}
			}
		}
		// The pop-up is drawn outside the displayed checks, so unlocks made during play show up
		// over gameplay.
		if (this.displayedHF != -1)
		{
			this.DisplayHF(this.displayedHF);
		}
		// The forced cursor is drawn last so it lies on top. Its y is flipped because
		// Input.mousePosition counts from the bottom and GUI coordinates count from the top.
		if (this.inGame && this.forceCursorDisplay != 0)
		{
			if (this.cursorIsDisplayed || this.displayed)
			{
				GUI.DrawTexture(new Rect((float)Input.mousePosition.x, (float)(Screen.height - Input.mousePosition.y), (float)32, (float)32), this.cursorTexture);
			}
		}
	}

	/// <summary>
	/// Uses a caller-supplied three-texture palette and always places the box below the mouse.
	/// </summary>
	public virtual void Tooltip(string titleFr, string titleEn, string textFr, string textEn, int sizeTitle, Vector2 size, Texture2D[] squaresTooltip)
		=> this.Tooltip(titleFr, titleEn, textFr, textEn, sizeTitle, size, "Down", Vector2.zero, squaresTooltip);
	/// <summary>
	/// Default palette: squares[0] for the title band, squares[1] for the body and squares[9] for
	/// the outer frame, placed below the mouse.
	/// </summary>
	public virtual void Tooltip(string titleFr, string titleEn, string textFr, string textEn, int sizeTitle, Vector2 size)
	{
		Texture2D[] squaresTooltip = new Texture2D[3] { this.squares[0], this.squares[1], this.squares[9] };
		this.Tooltip(titleFr, titleEn, textFr, textEn, sizeTitle, size, "Down", Vector2.zero, squaresTooltip);
	}
	/// <summary>
	/// Default palette with a chosen placement: "Up", "Down", or any other string to use
	/// positionFixe.
	/// </summary>
	public virtual void Tooltip(string titleFr, string titleEn, string textFr, string textEn, int sizeTitle, Vector2 size, string position, Vector2 positionFixe)
	{
		Texture2D[] squaresTooltip = new Texture2D[3] { this.squares[0], this.squares[1], this.squares[9] };
		this.Tooltip(titleFr, titleEn, textFr, textEn, sizeTitle, size, position, positionFixe, squaresTooltip);
	}
	/// <summary>
	/// Draws a two-part hover box. size.y grows by sizeTitle, and a 5 px frame (sX) surrounds it.
	/// For a 300x80 box with a 50 px title and the mouse at GUI point (500, 275), "Down" puts the
	/// 300x130 group at (350, 300). The previous skin is restored at the end so callers keep their
	/// own.
	/// </summary>
	public virtual void Tooltip(string titleFr, string titleEn, string textFr, string textEn, int sizeTitle, Vector2 size, string position, Vector2 positionFixe, Texture2D[] squaresTooltip)
	{
		GUISkin oldSkin = GUI.skin;
		GUI.skin = this.hoverBoxSkin;
		size.y = size.y + sizeTitle;
		Vector2 toolPos;
		int sX;
		int sY;
		Color contentColor;
		// The anchor sits 25 px below the mouse in GUI coordinates, since Input.mousePosition
		// counts y from the bottom.
		toolPos = new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y + 25);
		sX = 5;
		sY = 10;
		// "Up" lifts the box a further 30 px above the mouse, by its full height. Any other string
		// than "Up" or "Down" uses positionFixe directly, which is how DisplayHF pins its box.
		if (position == "Up")
		{
			GUI.DrawTexture(new Rect(toolPos.x - size.x / 2 - sX, toolPos.y - size.y - 30 - sX, size.x + sX * 2, size.y + sX * 2), (Texture2D)squaresTooltip[2]);
			GUI.BeginGroup(new Rect(toolPos.x - size.x / 2, toolPos.y - size.y - 30, size.x, size.y), string.Empty);
		}
		else if (position == "Down")
		{
			GUI.DrawTexture(new Rect(toolPos.x - size.x / 2 - sX, toolPos.y - sX, size.x + sX * 2, size.y + sX * 2), (Texture2D)squaresTooltip[2]);
			GUI.BeginGroup(new Rect(toolPos.x - size.x / 2, toolPos.y, size.x, size.y), string.Empty);
		}
		else
		{
			GUI.DrawTexture(new Rect(positionFixe.x - sX, positionFixe.y - sX, size.x + sX * 2, size.y + sX * 2), (Texture2D)squaresTooltip[2]);
			GUI.BeginGroup(new Rect(positionFixe.x, positionFixe.y, size.x, size.y), string.Empty);
		}
		// Index 0 covers the whole box and index 1 is drawn from sizeTitle down. The group clips
		// the part of the body that extends past the bottom.
		GUI.DrawTexture(new Rect((float)0, (float)0, size.x, size.y), (Texture2D)squaresTooltip[0]);
		GUI.DrawTexture(new Rect((float)0, (float)sizeTitle, size.x, size.y), (Texture2D)squaresTooltip[1]);
		// Text is inset by sY = 10 px on each side. The body is drawn at 0.7 alpha, and alpha is
		// set back to 1 for later drawing.
		if (this.language == 1)
		{
			GUI.Label(new Rect((float)sY, (float)0, size.x - sY * 2, (float)sizeTitle), titleFr);
			contentColor = GUI.contentColor;
			contentColor.a = 0.7f;
			GUI.contentColor = contentColor;
			GUI.Label(new Rect((float)sY, (float)sizeTitle, size.x - sY * 2, size.y - sizeTitle), textFr);
			contentColor = GUI.contentColor;
			contentColor.a = 1f;
			GUI.contentColor = contentColor;
		}
		else
		{
			GUI.Label(new Rect((float)sY, (float)0, size.x - sY * 2, (float)sizeTitle), titleEn);
			contentColor = GUI.contentColor;
			contentColor.a = 0.7f;
			GUI.contentColor = contentColor;
			GUI.Label(new Rect((float)sY, (float)sizeTitle, size.x - sY * 2, size.y - sizeTitle), textEn);
			contentColor = GUI.contentColor;
			contentColor.a = 1f;
			GUI.contentColor = contentColor;
		}
		GUI.EndGroup();
		GUI.skin = oldSkin;
	}

	public virtual void Menu()
	{
		// Lays out the left button column and opens the active panel. Slot positions are evenly
		// spaced: with n slots (10 on the title screen, 9 in game), slot i sits at
		// height/(n+2)*(i+1) using integer division. At 1080 px and 10 slots, the spacing is
		// 1080/12 = 90, so the slots sit at 90, 180 and so on up to 900.
		int sh = Screen.height;
		int sw = Screen.width;
		int h = 300;
		int xC = 80;
		// The area right of the column starts at x = 80 + 300 + 25 = 405 and is sw - 380 px wide.
		// The centred panels use it.
		this.subWindow = new Rect((float)(xC + h + 25), (float)0, (float)(sw - (xC + h)), (float)sh);
		float[] list = null;
		if (this.inGame)
		{
			list = new float[9];
		}
		else
		{
			list = new float[10];
		}
		int i = 0;
		for (; i < Extensions.get_length(list); i++)
		{
			list[i] = Screen.height / (Extensions.get_length(list) + 2) * (i + 1);
		}
		int BBx = 250;
		int BBy = 55;
		// Button height is capped at the slot spacing so buttons never overlap. At 600 px height
		// with 10 slots, the spacing is 50, so buttons are 50 px tall instead of 55.
		if (Screen.height / (Extensions.get_length(list) + 2) < BBy)
		{
			BBy = Screen.height / (Extensions.get_length(list) + 2);
		}
		// Slot cursor. Some increments leave a slot empty as a gap. Title screen: 0 Continue, 1
		// New game, 2 Load, 3 Arena, 4 gap, 5 Achievements, 6 Settings, 7 Controls, 8 gap, 9 Quit.
		// In game: 0 Back, 1 gap, 2 Achievements, 3 Settings, 4 Controls, 5 and 6 gaps, 7 Main
		// menu, 8 Quit.
		int tY;
		tY = (int)default;
		// The title image slides in from the right with animMenuHorizontaleProgress. It is a 612
		// px square centred in the area right of x = 380, and only shows on the title screen with
		// no panel or credits open.
		GUI.BeginGroup(new Rect(sw - sw / 100f * this.animMenuHorizontaleProgress, (float)0, (float)sw, (float)sh));
		int deltaW = 612;
		int nX = h + xC;
		if (!this.optionsPannel && !this.loadPannel && !this.generique && !this.multiPannel && !this.arenaDisplayed && !this.hfDisplayed && !this.controlsDisplayed && !this.inGame)
			if (this.demo)
			{
				GUI.DrawTexture(new Rect((float)(nX + ((Screen.width - nX) / 2 - deltaW / 2)), (float)(Screen.height / 2 - deltaW / 2), (float)deltaW, (float)deltaW), this.imageTitre[1]);
			}
			else
			{
				GUI.DrawTexture(new Rect((float)(nX + ((Screen.width - nX) / 2 - deltaW / 2)), (float)(Screen.height / 2 - deltaW / 2), (float)deltaW, (float)deltaW), this.imageTitre[0]);
			}
		GUI.EndGroup();
		// The column slides down from -sh as animMenuVerticaleProgress goes from 0 to 100. The
		// group is 14 px taller than the screen so the bottom edge texture at Screen.height + 7
		// stays visible.
		GUI.BeginGroup(new Rect((float)0, (float)(-sh) + sh / 100f * this.animMenuVerticaleProgress, (float)sw, (float)(sh + 14)));
		Vector2 vSquareMenu = new Vector2((float)64, (float)256);
		i = 0;
		// Tiles the column: the loop bound is height/256 + 1. Each pass draws a 300 px background
		// tile at i*300 and two 64x256 pillars, one on each side of the column, at i*256.
		for (; i < Screen.height / vSquareMenu.y + 1; i++)
		{
			GUI.DrawTexture(new Rect((float)xC, (float)(i * h), (float)h, (float)h), this.fondMenuPannel);
			GUI.DrawTexture(new Rect(xC - vSquareMenu.x / 2, i * vSquareMenu.y, vSquareMenu.x, vSquareMenu.y), this.colonneTexture);
			GUI.DrawTexture(new Rect(xC + h - vSquareMenu.x / 2, i * vSquareMenu.y, vSquareMenu.x, vSquareMenu.y), this.colonneTexture);
		}
		GUI.DrawTexture(new Rect((float)(xC - 24), (float)(Screen.height + 7), (float)348, (float)7), this.basMenuVertical);
		// Buttons are centred in the 300 px column: x = 150 - 125 = 25, relative to this inner
		// group at x = 80.
		GUI.BeginGroup(new Rect((float)xC, (float)(-1), (float)400, (float)(Screen.height + 10)));
		GUI.skin = this.skinMenu;
		if (this.canContinue && !this.inGame)
		{
			// Continue hands over to SaveLoad.Loading on this object and takes the profile name
			// from the nameOfLastPlayer preference. The label under it shows the current
			// playerName.
			if (GUI.Button(new Rect((float)(h / 2 - BBx / 2), list[tY], (float)BBx, (float)BBy), this.sContinuer))
			{
				((SaveLoad)this.GetComponent(typeof(SaveLoad))).Loading();
				this.playerName = PlayerPrefs.GetString("nameOfLastPlayer");
			}
			GUI.Label(new Rect((float)(h / 2 - BBx / 2), list[tY] + 30, (float)BBx, (float)BBy), this.sEnTantQue + this.playerName + string.Empty);
		}
		// In game, slot 0 resumes play through the hide animation rather than starting a game.
		if (this.inGame && GUI.Button(new Rect((float)(h / 2 - BBx / 2), list[tY], (float)BBx, (float)BBy), this.sRetourAuJeu))
		{
			this.DisplayMenuAnimation(false);
		}
		tY++;
		if (!this.inGame)
		{
			// Each panel button works as a toggle: a second click closes all panels, and a first
			// click closes the others before opening its own.
			if (GUI.Button(new Rect((float)(h / 2 - BBx / 2), list[tY], (float)BBx, (float)BBy), this.sNouvellePartie))
			{
				if (this.choixPersoDisplayed)
				{
					this.ClosePannels();
				}
				else
				{
					this.ClosePannels();
					this.choixPersoDisplayed = true;
				}
			}
			tY++;
		}
		if (!this.inGame)
		{
			// Load only appears when at least one profile exists, but its slot is still used, so
			// the remaining buttons do not move up.
			if (this.profiles.length > 0 && GUI.Button(new Rect((float)(h / 2 - BBx / 2), list[tY], (float)BBx, (float)BBy), this.sChargerPartie))
			{
				if (this.loadPannel)
				{
					this.loadPannel = false;
				}
				else
				{
					this.ClosePannels();
					// Opening the load panel rescans Saves/ so the list matches the disk.
					this.GetProfiles();
					this.loadPannel = true;
				}
			}
			tY++;
			if (GUI.Button(new Rect((float)(h / 2 - BBx / 2), list[tY], (float)BBx, (float)BBy), this.sArene))
			{
				if (!this.arenaDisplayed)
				{
					this.ClosePannels();
					this.arenaDisplayed = true;
				}
				else
				{
					this.ClosePannels();
				}
			}
			tY++;
		}
		tY++;
		if (!this.demo)
		{
			// Called through UnityRuntimeServices.Invoke because the caption sHF is typed object.
			if (RuntimeServices.ToBool(UnityRuntimeServices.Invoke(typeof(GUI), "Button", new object[2] { new Rect((float)(h / 2 - BBx / 2), list[tY], (float)BBx, (float)BBy), this.sHF }, typeof(MonoBehaviour))))
			{
				if (!this.hfDisplayed)
				{
					this.ClosePannels();
					this.hfDisplayed = true;
				}
				else
				{
					this.ClosePannels();
				}
			}
			tY++;
		}
		if (GUI.Button(new Rect((float)(h / 2 - BBx / 2), list[tY], (float)BBx, (float)BBy), this.sOptions))
		{
			if (!this.optionsPannel)
			{
				this.ClosePannels();
				this.optionsPannel = true;
			}
			else
			{
				this.ClosePannels();
			}
		}
		tY++;
		if (GUI.Button(new Rect((float)(h / 2 - BBx / 2), list[tY], (float)BBx, (float)BBy), this.sControls))
		{
			if (!this.controlsDisplayed)
			{
				this.ClosePannels();
				this.controlsDisplayed = true;
			}
			else
			{
				this.ClosePannels();
			}
		}
		tY++;
		tY++;
		if (this.inGame)
		{
			if (GUI.Button(new Rect((float)(h / 2 - BBx / 2), list[tY], (float)BBx, (float)BBy), this.sMenuPrincipal))
			{
				this.BackToMainMenu();
			}
			tY++;
		}
		if (GUI.Button(new Rect((float)(h / 2 - BBx / 2), list[tY], (float)BBx, (float)BBy), this.sQuitter))
		{
			Application.Quit();
		}
		GUI.EndGroup();
		// LoadGameUI runs inside the column group, before it is closed, so the load window slides
		// vertically with the column. The other panels are drawn after the group closes, in screen
		// coordinates.
		if (this.loadPannel)
		{
			this.LoadGameUI();
		}
		GUI.EndGroup();
		// Only one of these panels is drawn, in this order of priority, even if more than one flag
		// were set.
		if (this.optionsPannel)
		{
			this.OptionsUI();
		}
		else if (this.controlsDisplayed)
		{
			this.ControlsUI();
		}
		else if (this.choixPersoDisplayed)
		{
			this.NewGameUI();
		}
		else if (this.arenaDisplayed)
		{
			this.ArenaUI();
		}
	}

	public virtual void BackToMainMenu()
	{
		// Leaving to the title screen: OnGameExit is broadcast to every GameObject (receivers are
		// optional), then players and the music object are destroyed and the "MainMenu" scene is
		// loaded. The pause-menu instance destroys its own GameObject because the loaded scene
		// provides its own menu. Destroy takes effect at the end of the frame, after this method
		// returns.
		GameObject[] games = (GameObject[])UnityEngine.Object.FindObjectsOfType(typeof(GameObject));
		for (int g = 0; g < games.Length; g++)
		{
			games[g].gameObject.BroadcastMessage("OnGameExit", SendMessageOptions.DontRequireReceiver);
		}
		GameObject[] players = GameObject.FindGameObjectsWithTag("Player");
		for (int i = 0; i < Extensions.get_length(players); i++)
		{
			UnityEngine.Object.Destroy(players[i]);
		}
		if ((bool)GameObject.Find("- Music"))
		{
			UnityEngine.Object.Destroy(GameObject.Find("- Music"));
		}
		SceneManager.LoadScene("MainMenu");
		if (this.inGame)
		{
			UnityEngine.Object.Destroy(this.gameObject);
		}
	}

	public virtual void DisplayMenuAnimation(bool state)
	{
		// Ignored while a hide is already running, so a show request cannot cancel a hide before
		// Update has launched the pending game.
		if (this.mustBeHidden && this.displayed)
		{
			return;
		}
		// Showing rewinds the Animator with Play at normalized time 0 before setting the "Display"
		// trigger, and freezes gameplay with a time scale of 0.
		if (state)
		{
			((Animator)this.GetComponent(typeof(Animator))).Play(string.Empty, -1, (float)0);
			this.displayed = true;
			this.mustBeHidden = false;
			((Animator)this.GetComponent(typeof(Animator))).SetTrigger("Display");
			Time.timeScale = (float)0;
		}
		else
		{
			// Hiding closes every panel and sets mustBeHidden, and Update finishes the job. Time
			// resumes unless a dialogue is running, so a dialogue stays paused.
			this.ClosePannels();
			((Animator)this.GetComponent(typeof(Animator))).SetTrigger("Hide");
			this.mustBeHidden = true;
			if (!StaticVariables.inDialogue)
			{
				Time.timeScale = (float)1;
			}
		}
		// During a dialogue the cursor is left as the dialogue set it. StaticVariables.inMenu
		// always follows state.
		if (!StaticVariables.inDialogue)
		{
			this.ShowCursor(state);
		}
		StaticVariables.inMenu = state;
	}

	public virtual void ShowCursor(bool state)
	{
		// Showing unlocks the cursor and sets the menu cursor texture. Hiding sets an empty
		// texture and locks the cursor to the centre. Both use the software or automatic mode from
		// preferences.
		CursorMode cMod = CursorMode.Auto;
		if (this.softwareCursor == 1)
		{
			cMod = CursorMode.ForceSoftware;
		}
		if (state)
		{
			Cursor.SetCursor(this.cursorTexture, Vector2.zero, (CursorMode)cMod);
			Cursor.lockState = CursorLockMode.None;
		}
		else
		{
			Cursor.SetCursor(this.emptyTextureCursor, Vector2.zero, (CursorMode)cMod);
			Cursor.lockState = CursorLockMode.Locked;
		}
		Cursor.visible = state;
	}

	public virtual void OnApplicationFocus(bool focus)
	{
		// Regaining focus during play outside the editor puts the cursor back in its gameplay
		// state: locked and hidden unless the inventory or a dialogue is open, and shown during a
		// dialogue. Nothing changes while the menu is displayed.
		if (!this.displayed && this.inGame)
		{
			if (focus && !this.isEditor)
			{
				if (!Inventory.displayed && !StaticVariables.inDialogue)
				{
					this.ShowCursor(false);
				}
				else if (StaticVariables.inDialogue)
				{
					this.ShowCursor(true);
				}
			}
		}
	}

	public virtual void ClosePannels()
	{
		this.choixPersoDisplayed = false;
		this.controlsDisplayed = false;
		this.loadPannel = false;
		this.optionsPannel = false;
		this.multiPannel = false;
		this.arenaDisplayed = false;
		this.hfDisplayed = false;
	}

	public virtual void PrepareToStartGame(string mode)
	{
		// Shared entry for every start. It publishes the name, clears creatures and end-of-game
		// flags, records the mode for Update, then starts the hide animation. The game itself
		// starts only when Update sees that animation end.
		StaticVariables.playerName = this.playerName;
		StaticVariables.WipeCreatures();
		this.gameStarted = mode;
		this.generique = false;
		StaticVariables.gameEnded = false;
		StaticVariables.generiqueFin = false;
		this.DisplayMenuAnimation(false);
		this.ClosePannels();
	}

	public virtual IEnumerator StartNewGame()
	{
		// Runs from Update after the menu is hidden. A solo start deletes any existing save with
		// the same name and passes the question answers on. The arena clears them and creates no
		// profile.
		bool arena = this.gameStarted == "Arena";
		((SaveLoad)this.GetComponent(typeof(SaveLoad))).Loading();
		if (!arena)
		{
			((SaveLoad)this.GetComponent(typeof(SaveLoad))).DeleteSave(this.playerName);
			StaticVariables.questionsReplies = this.questionsReplies;
		}
		else
		{
			StaticVariables.questionsReplies = null;
		}
		// WaitForSeconds counts scaled time, which DisplayMenuAnimation(false) set back to 1
		// unless a dialogue was running.
		yield return new WaitForSeconds(0.2f);
		if (!arena)
		{
			PlayerPrefs.SetString("nameOfLastPlayer", this.playerName);
		}
		StaticVariables.playerName = this.playerName;
		// A solo start remembers the name for Continue, resets GameWon, registers the profile,
		// then loads the first scene. The arena loads its own scene.
		if (!arena)
		{
			PlayerPrefs.SetInt("GameWon", 0);
			this.AddProfile(this.playerName);
			SceneManager.LoadScene("Sorcerer_SalleBossWLB");
		}
		else if (arena)
		{
			SceneManager.LoadScene("arena_base");
		}
	}

	public virtual void ArenaUI()
	{
		// Arena sign-up panel: a 600x492 window centred in subWindow, with a name field, a story
		// text and one start button. posWindowImage = 40 + 40 + 262 + 20 = 362, so the button sits
		// at y = 408 and x = 300 - 157 = 143.
		GUI.skin = this.skinNewGame;
		int backgroundMargin = 20;
		int topMargin = 6;
		int imageSubWindowHeight = 262;
		Vector2 wSize = new Vector2((float)600, (float)(230 + imageSubWindowHeight));
		int bannerHeight = 40;
		Vector2 bSize = new Vector2((float)314, (float)45);
		Rect screenCenter = new Rect(this.subWindow.x + this.subWindow.width / 2 - wSize.x / 2, this.subWindow.height / 2 - wSize.y / 2, wSize.x, wSize.y);
		TextAnchor oldAlignment = GUI.skin.label.alignment;
		int iX = 170;
		int posWindowImage = backgroundMargin * 2 + bannerHeight + imageSubWindowHeight + backgroundMargin;
		string colorText = "<color=#cfaf41>";
		GUI.DrawTexture(new Rect(screenCenter.x - 5, screenCenter.y - 5, screenCenter.width + 10, screenCenter.height + 10), this.squares[6]);
		GUI.DrawTexture(screenCenter, this.squares[3]);
		GUI.BeginGroup(screenCenter);
		int X;
		Color guiColor = GUI.color;
		guiColor.a = 0.3f;
		GUI.color = guiColor;
		// The name box background is a faint squares[6] for a usable name (1). For an empty,
		// reserved or already-used name it is squares[12] at full opacity.
		if (this.IsAValidName(this.playerName) == 1)
		{
			GUI.DrawTexture(new Rect((float)(backgroundMargin + iX), (float)(backgroundMargin + 2), (float)250, (float)(bannerHeight - 4)), this.squares[6]);
		}
		else
		{
			guiColor = GUI.color;
			guiColor.a = 1f;
			GUI.color = guiColor;
			GUI.DrawTexture(new Rect((float)(backgroundMargin + iX), (float)(backgroundMargin + 2), (float)250, (float)(bannerHeight - 4)), this.squares[12]);
		}
		guiColor = GUI.color;
		guiColor.a = 0.3f;
		GUI.color = guiColor;
		GUI.DrawTexture(new Rect((float)backgroundMargin, (float)backgroundMargin, screenCenter.width - backgroundMargin * 2, (float)bannerHeight), this.squares[11]);
		GUI.DrawTexture(new Rect((float)backgroundMargin, (float)(backgroundMargin * 2 + bannerHeight), screenCenter.width - backgroundMargin * 2, (float)imageSubWindowHeight), this.squares[11]);
		GUI.DrawTexture(new Rect((float)backgroundMargin, (float)posWindowImage, screenCenter.width - backgroundMargin * 2, (float)110), this.squares[11]);
		guiColor = GUI.color;
		guiColor.a = 1f;
		GUI.color = guiColor;
		X = (int)(wSize.x / 2 - bSize.x / 2);
		guiColor = GUI.color;
		guiColor.a = 0.8f;
		GUI.color = guiColor;
		// The button has empty text and the tooltip "butStart" for hover detection. It starts only
		// when IsAValidName returns 1, so a name that is already a profile blocks the arena too.
		if (GUI.Button(new Rect((float)X, (float)(posWindowImage + bannerHeight + topMargin), bSize.x, bSize.y), new GUIContent(string.Empty, "butStart")) && this.IsAValidName(this.playerName) == 1)
		{
			this.PrepareToStartGame("Arena");
		}
		if (GUI.tooltip == "butStart")
		{
			float hoverAlpha = GUI.color.a + 0.1f;
			guiColor = GUI.color;
			guiColor.a = hoverAlpha;
			GUI.color = guiColor;
		}
		// The button face uses the same rule as the click: squares[9] for a usable name,
		// squares[12] otherwise.
		if (this.IsAValidName(this.playerName) != 1)
		{
			GUI.DrawTexture(new Rect((float)X, (float)(posWindowImage + bannerHeight + topMargin), bSize.x, bSize.y), this.squares[12]);
		}
		else
		{
			GUI.DrawTexture(new Rect((float)X, (float)(posWindowImage + bannerHeight + topMargin), bSize.x, bSize.y), this.squares[9]);
		}
		guiColor = GUI.color;
		guiColor.a = 1f;
		GUI.color = guiColor;
		if (this.language == 1)
		{
			GUI.Label(new Rect((float)backgroundMargin, (float)backgroundMargin, (float)180, (float)bannerHeight), "\t<color=#e3bbbb>\"Debout </color>");
			// Placeholder shown centred and faint while the field is empty. The text field drawn
			// next sits over it.
			if (this.playerName == string.Empty)
			{
				guiColor = GUI.color;
				guiColor.a = 0.3f;
				GUI.color = guiColor;
				GUI.skin.label.alignment = TextAnchor.MiddleCenter;
				GUI.Label(new Rect((float)(backgroundMargin + iX), (float)backgroundMargin, (float)250, (float)bannerHeight), "< Entre ton nom ici >");
				GUI.skin.label.alignment = oldAlignment;
				guiColor = GUI.color;
				guiColor.a = 1f;
				GUI.color = guiColor;
			}
			this.playerName = GUI.TextField(new Rect(new Rect((float)(backgroundMargin + iX), (float)(backgroundMargin + 2), (float)250, (float)(bannerHeight - 4))), this.playerName);
			GUI.Label(new Rect((float)(backgroundMargin + iX + 255), (float)backgroundMargin, (float)150, (float)bannerHeight), "<color=#e3bbbb>!\"</color>");
			GUI.skin.label.alignment = TextAnchor.UpperLeft;
			GUI.Label(new Rect((float)(backgroundMargin + topMargin), (float)(backgroundMargin + topMargin + bannerHeight), wSize.x - backgroundMargin * 2 - topMargin * 2, wSize.y), "\nAie, ma tête... Plus jamais je ne boirai de " + colorText + "rhum</color> !\n\n" + "Après une petite soirée trop arrosée, je me réveille dans des " + colorText + "cachots froids et humides</color>.\n\n" + "Apparemment je dois me battre dans une arène parce que j'aurais soi-disant violé la loi...\n\n" + "Pfff, encore une bonne journée qui s'annonce !\n\n");
			GUI.skin.label.alignment = TextAnchor.MiddleCenter;
			GUI.Label(new Rect((float)(backgroundMargin + topMargin), (float)posWindowImage, wSize.x - backgroundMargin * 2 - topMargin * 2, (float)bannerHeight), "<color=#e3bbbb>\"Alors, tu signes ? J'ai pas toute la journée !\"</color>");
			// The caption only tests for 0, so an existing profile name (-1) still shows the
			// signing text.
			if (this.IsAValidName(this.playerName) != 0)
			{
				GUI.Label(new Rect((float)X, (float)(posWindowImage + bannerHeight + topMargin), bSize.x, bSize.y), "Signer le document");
			}
			else
			{
				GUI.Label(new Rect((float)X, (float)(posWindowImage + bannerHeight + topMargin), bSize.x, bSize.y), "Non, mon nom n'est pas valide :'(");
			}
		}
		else
		{
			GUI.Label(new Rect((float)backgroundMargin, (float)backgroundMargin, (float)180, (float)bannerHeight), "\t<color=#e3bbbb>\"Wake up </color>");
			if (this.playerName == string.Empty)
			{
				guiColor = GUI.color;
				guiColor.a = 0.3f;
				GUI.color = guiColor;
				GUI.skin.label.alignment = TextAnchor.MiddleCenter;
				GUI.Label(new Rect((float)(backgroundMargin + iX), (float)backgroundMargin, (float)250, (float)bannerHeight), "< Type your name here >");
				GUI.skin.label.alignment = oldAlignment;
				guiColor = GUI.color;
				guiColor.a = 1f;
				GUI.color = guiColor;
			}
			this.playerName = GUI.TextField(new Rect(new Rect((float)(backgroundMargin + iX), (float)(backgroundMargin + 2), (float)250, (float)(bannerHeight - 4))), this.playerName);
			GUI.Label(new Rect((float)(backgroundMargin + iX + 255), (float)backgroundMargin, (float)150, (float)bannerHeight), "<color=#e3bbbb>!\"</color>");
			GUI.skin.label.alignment = TextAnchor.UpperLeft;
			GUI.Label(new Rect((float)(backgroundMargin + topMargin), (float)(backgroundMargin + topMargin + bannerHeight), wSize.x - backgroundMargin * 2 - topMargin * 2, wSize.y), "\nOwh, my head... No more " + colorText + "rum</color> for me, ever !\n\n" + "After a nice evening, I woke up in some " + colorText + "cold and dank dungeons</color>.\n\n" + "Apparently I have to fight in the arena, for some laws I supposedly broke...\n\n" + "<i><color=b4b4b4>*Sigh*</color></i>, what a lovely day that will be !\n\n");
			GUI.skin.label.alignment = TextAnchor.MiddleCenter;
			GUI.Label(new Rect((float)(backgroundMargin + topMargin), (float)posWindowImage, wSize.x - backgroundMargin * 2 - topMargin * 2, (float)bannerHeight), "<color=#e3bbbb>\"Are you signing this or what? I don't have all day!\"</color>");
			if (this.IsAValidName(this.playerName) != 0)
			{
				GUI.Label(new Rect((float)X, (float)(posWindowImage + bannerHeight + topMargin), bSize.x, bSize.y), "Sign the papers");
			}
			else
			{
				GUI.Label(new Rect((float)X, (float)(posWindowImage + bannerHeight + topMargin), bSize.x, bSize.y), "No, my name isn't valid :'(");
			}
		}
		GUI.skin.label.alignment = oldAlignment;
		// Forbidden characters are stripped on the same frame they are typed, so playerName never
		// keeps them.
		this.playerName = this.CorrectionString(this.playerName);
		GUI.EndGroup();
		GUI.skin.label.alignment = oldAlignment;
		GUI.skin = this.skinMenu;
	}

	public virtual void NewGameUI()
	{
		// New game screen with three questions, then a confirmation page. Each question has three
		// answer buttons 157 px wide at offsets -167, 0 and +167 from X = 221, since 300 - 78.5 is
		// truncated. On the confirmation page the width doubles to 314 and only the middle button
		// is drawn, at X = 143.
		GUI.skin = this.skinNewGame;
		int backgroundMargin = 20;
		int topMargin = 6;
		int imageSubWindowHeight = 300;
		Vector2 wSize = new Vector2((float)600, (float)(230 + imageSubWindowHeight));
		int bannerHeight = 40;
		Vector2 bSize = new Vector2((float)157, (float)45);
		if (this.selectedQuestion == Extensions.get_length(this.questionsReplies))
		{
			bSize.x = bSize.x * 2;
		}
		Rect screenCenter = new Rect(this.subWindow.x + this.subWindow.width / 2 - wSize.x / 2, this.subWindow.height / 2 - wSize.y / 2, wSize.x, wSize.y);
		TextAnchor oldAlignment = GUI.skin.label.alignment;
		int iX = 190;
		int posWindowImage = backgroundMargin * 2 + bannerHeight + imageSubWindowHeight + backgroundMargin;
		int[] replyPos = { -(int)(bSize.x + backgroundMargin / 2), 0, (int)(bSize.x + backgroundMargin / 2) };
		string colorText = "<color=#cfaf41>";
		GUI.DrawTexture(new Rect(screenCenter.x - 5, screenCenter.y - 5, screenCenter.width + 10, screenCenter.height + 10), this.squares[6]);
		GUI.DrawTexture(screenCenter, this.squares[3]);
		GUI.BeginGroup(screenCenter);
		int X;
		int i;
		Color guiColor = GUI.color;
		guiColor.a = 0.3f;
		GUI.color = guiColor;
		// Same name-box colouring as in ArenaUI: faint squares[6] when IsAValidName returns 1,
		// squares[12] otherwise.
		if (this.IsAValidName(this.playerName) == 1)
		{
			GUI.DrawTexture(new Rect((float)(backgroundMargin + iX), (float)(backgroundMargin + 2), (float)250, (float)(bannerHeight - 4)), this.squares[6]);
		}
		else
		{
			guiColor = GUI.color;
			guiColor.a = 1f;
			GUI.color = guiColor;
			GUI.DrawTexture(new Rect((float)(backgroundMargin + iX), (float)(backgroundMargin + 2), (float)250, (float)(bannerHeight - 4)), this.squares[12]);
		}
		guiColor = GUI.color;
		guiColor.a = 0.3f;
		GUI.color = guiColor;
		GUI.DrawTexture(new Rect((float)backgroundMargin, (float)backgroundMargin, screenCenter.width - backgroundMargin * 2, (float)bannerHeight), this.squares[11]);
		GUI.DrawTexture(new Rect((float)backgroundMargin, (float)(backgroundMargin * 2 + bannerHeight), screenCenter.width - backgroundMargin * 2, (float)imageSubWindowHeight), this.squares[11]);
		GUI.DrawTexture(new Rect((float)backgroundMargin, (float)posWindowImage, screenCenter.width - backgroundMargin * 2, (float)110), this.squares[11]);
		guiColor = GUI.color;
		guiColor.a = 1f;
		GUI.color = guiColor;
		// The next arrow's background appears only when the current question has an answer. The
		// selectedQuestion < 3 test also keeps questionsReplies from being indexed on the
		// confirmation page.
		if (this.selectedQuestion < Extensions.get_length(this.questionsReplies) && this.questionsReplies[this.selectedQuestion] != -1)
		{
			GUI.DrawTexture(new Rect(screenCenter.width - backgroundMargin - topMargin - 25, (float)(posWindowImage + bannerHeight + topMargin), (float)25, bSize.y), this.squares[7]);
		}
		if (this.selectedQuestion > 0)
		{
			GUI.DrawTexture(new Rect((float)(backgroundMargin + topMargin), (float)(posWindowImage + bannerHeight + topMargin), (float)25, bSize.y), this.squares[7]);
		}
		X = (int)(wSize.x / 2 - bSize.x / 2);
		for (i = 0; i < 3; i++)
		{
			// On a question page all three answers are drawn. On the confirmation page (3) only
			// the middle slot, i == 1, is drawn.
			if (this.selectedQuestion != 3 || i == 1)
			{
				// Unchosen answers are dimmed to 0.5. The chosen one, and the confirmation button,
				// use 0.8, and hovering adds 0.1.
				if (this.selectedQuestion != 3 && this.questionsReplies[this.selectedQuestion] != i)
				{
					guiColor = GUI.color;
					guiColor.a = 0.5f;
					GUI.color = guiColor;
				}
				else
				{
					guiColor = GUI.color;
					guiColor.a = 0.8f;
					GUI.color = guiColor;
				}
				if (GUI.Button(new Rect((float)(X + replyPos[i]), (float)(posWindowImage + bannerHeight + topMargin), bSize.x, bSize.y), new GUIContent(string.Empty, "q" + i)))
				{
					// A click on a question records that answer index. On the confirmation page it
					// starts a solo game only for a name that is not empty, not reserved and not
					// already a profile.
					if (this.selectedQuestion != 3)
					{
						this.questionsReplies[this.selectedQuestion] = i;
					}
					else if (this.IsAValidName(this.playerName) == 1)
					{
						this.PrepareToStartGame("Solo");
					}
				}
				if (GUI.tooltip == "q" + i)
				{
					float hoverAlpha = GUI.color.a + 0.1f;
					guiColor = GUI.color;
					guiColor.a = hoverAlpha;
					GUI.color = guiColor;
				}
				// The confirmation button turns to squares[12] while the name cannot be used,
				// matching the check on the click.
				if (this.selectedQuestion == Extensions.get_length(this.questionsReplies) && this.IsAValidName(this.playerName) != 1)
				{
					GUI.DrawTexture(new Rect((float)(X + replyPos[i]), (float)(posWindowImage + bannerHeight + topMargin), bSize.x, bSize.y), this.squares[12]);
				}
				else
				{
					GUI.DrawTexture(new Rect((float)(X + replyPos[i]), (float)(posWindowImage + bannerHeight + topMargin), bSize.x, bSize.y), this.squares[9]);
				}
			}
		}
		// Stepping forward is only possible after answering. The last forward step leads to the
		// confirmation page (3).
		if (this.selectedQuestion < Extensions.get_length(this.questionsReplies) && this.questionsReplies[this.selectedQuestion] != -1)
		{
			if (GUI.Button(new Rect(screenCenter.width - backgroundMargin - topMargin - 25, (float)(posWindowImage + bannerHeight + topMargin), (float)25, bSize.y), ">"))
			{
				this.selectedQuestion++;
			}
		}
		if (this.selectedQuestion > 0)
		{
			if (GUI.Button(new Rect((float)(backgroundMargin + topMargin), (float)(posWindowImage + bannerHeight + topMargin), (float)25, bSize.y), "<"))
			{
				this.selectedQuestion--;
			}
		}
		guiColor = GUI.color;
		guiColor.a = 1f;
		GUI.color = guiColor;
		// Editor-only shortcut that starts a solo game under a fixed name, skipping both the name
		// check and the questions; answers keep their current values.
		if (this.isEditor && GUI.Button(new Rect((float)0, (float)0, (float)150, (float)40), "Mode dev"))
		{
			this.playerName = "Dev1";
			this.PrepareToStartGame("Solo");
		}
		if (this.language == 1)
		{
			GUI.Label(new Rect((float)backgroundMargin, (float)backgroundMargin, (float)180, (float)bannerHeight), "\tJe m'appelle ");
			if (this.playerName == string.Empty)
			{
				guiColor = GUI.color;
				guiColor.a = 0.3f;
				GUI.color = guiColor;
				GUI.skin.label.alignment = TextAnchor.MiddleCenter;
				GUI.Label(new Rect((float)(backgroundMargin + iX), (float)backgroundMargin, (float)250, (float)bannerHeight), "< Entre ton nom ici >");
				GUI.skin.label.alignment = oldAlignment;
				guiColor = GUI.color;
				guiColor.a = 1f;
				GUI.color = guiColor;
			}
			this.playerName = GUI.TextField(new Rect(new Rect((float)(backgroundMargin + iX), (float)(backgroundMargin + 2), (float)250, (float)(bannerHeight - 4))), this.playerName);
			GUI.Label(new Rect((float)(backgroundMargin + iX + 255), (float)backgroundMargin, (float)150, (float)bannerHeight), ",");
			GUI.skin.label.alignment = TextAnchor.UpperLeft;
			GUI.Label(new Rect((float)(backgroundMargin + topMargin), (float)(backgroundMargin + topMargin + bannerHeight), wSize.x - backgroundMargin * 2 - topMargin * 2, wSize.y), "\nIl y a quelques rotations, on a assassiné ma femme, " + colorText + "Flufinette</color>.\n\n" + "J'étais aventurier autrefois, j'ai donc dépoussiéré mon vieil équipement et suis parti en quête de vengeance" + " ...et d'or, le " + colorText + "Syndicat des Aventuriers Retraités</color> me paye une misère !\n\n" + "Après maintes aventures, j'ai compris que les habitants du village voisin, " + colorText + "Namok</color>, m'avaient manipulé pour que je nettoie leur donjon du \"mal\" l'habitant.\n\n" + "Il y a des dents qui vont tomber...\n\n");
			GUI.skin.label.alignment = TextAnchor.MiddleCenter;
			// The caption and the three answer labels for the current step. The confirmation
			// caption chooses its text from all three IsAValidName results.
			if (this.selectedQuestion == 0)
			{
				GUI.Label(new Rect((float)(backgroundMargin + topMargin), (float)posWindowImage, wSize.x - backgroundMargin * 2 - topMargin * 2, (float)bannerHeight), "Pendant mes aventures, j'ai surtout fait usage de :");
				GUI.Label(new Rect((float)(X + replyPos[0]), (float)(posWindowImage + bannerHeight + topMargin), bSize.x, bSize.y), "Force");
				GUI.Label(new Rect((float)(X + replyPos[1]), (float)(posWindowImage + bannerHeight + topMargin), bSize.x, bSize.y), "Magie");
				GUI.Label(new Rect((float)(X + replyPos[2]), (float)(posWindowImage + bannerHeight + topMargin), bSize.x, bSize.y), "Ruse");
			}
			else if (this.selectedQuestion == 1)
			{
				GUI.Label(new Rect((float)(backgroundMargin + topMargin), (float)posWindowImage, wSize.x - backgroundMargin * 2 - topMargin * 2, (float)bannerHeight), "Les Impôt sur l'Aventure m'ont tout saisi sauf :");
				GUI.Label(new Rect((float)(X + replyPos[0]), (float)(posWindowImage + bannerHeight + topMargin), bSize.x, bSize.y), "Mes potions");
				GUI.Label(new Rect((float)(X + replyPos[1]), (float)(posWindowImage + bannerHeight + topMargin), bSize.x, bSize.y), "Ma vieille épée");
				GUI.Label(new Rect((float)(X + replyPos[2]), (float)(posWindowImage + bannerHeight + topMargin), bSize.x, bSize.y), "Mon casque");
			}
			else if (this.selectedQuestion == 2)
			{
				GUI.Label(new Rect((float)(backgroundMargin + topMargin), (float)posWindowImage, wSize.x - backgroundMargin * 2 - topMargin * 2, (float)bannerHeight), "Un effondrement de plafond a enseveli mon équipement, sauf :");
				GUI.Label(new Rect((float)(X + replyPos[0]), (float)(posWindowImage + bannerHeight + topMargin), bSize.x, bSize.y), "Bâton de mage");
				GUI.Label(new Rect((float)(X + replyPos[1]), (float)(posWindowImage + bannerHeight + topMargin), bSize.x, bSize.y), "Un arc à flèche");
				GUI.Label(new Rect((float)(X + replyPos[2]), (float)(posWindowImage + bannerHeight + topMargin), bSize.x, bSize.y), "Mon or");
			}
			else
			{
				GUI.Label(new Rect((float)(backgroundMargin + topMargin), (float)posWindowImage, wSize.x - backgroundMargin * 2 - topMargin * 2, (float)bannerHeight), "Prêt pour l'aventure ?");
				if (this.IsAValidName(this.playerName) == 1)
				{
					GUI.Label(new Rect((float)(X + replyPos[1]), (float)(posWindowImage + bannerHeight + topMargin), bSize.x, bSize.y), "C'est parti !");
				}
				else if (this.IsAValidName(this.playerName) == 0)
				{
					GUI.Label(new Rect((float)(X + replyPos[1]), (float)(posWindowImage + bannerHeight + topMargin), bSize.x, bSize.y), "Non, mon nom n'est pas valide :'(");
				}
				else if (this.IsAValidName(this.playerName) == -1)
				{
					GUI.Label(new Rect((float)(X + replyPos[1]), (float)(posWindowImage + bannerHeight + topMargin), bSize.x, bSize.y), "Non, ce nom de profil existe déjà :'(");
				}
			}
		}
		else
		{
			GUI.Label(new Rect((float)backgroundMargin, (float)backgroundMargin, (float)180, (float)bannerHeight), "\tMy name is ");
			if (this.playerName == string.Empty)
			{
				guiColor = GUI.color;
				guiColor.a = 0.3f;
				GUI.color = guiColor;
				GUI.skin.label.alignment = TextAnchor.MiddleCenter;
				GUI.Label(new Rect((float)(backgroundMargin + iX), (float)backgroundMargin, (float)250, (float)bannerHeight), "< Type your name here >");
				GUI.skin.label.alignment = oldAlignment;
				guiColor = GUI.color;
				guiColor.a = 1f;
				GUI.color = guiColor;
			}
			this.playerName = GUI.TextField(new Rect(new Rect((float)(backgroundMargin + iX), (float)(backgroundMargin + 2), (float)250, (float)(bannerHeight - 4))), this.playerName);
			GUI.Label(new Rect((float)(backgroundMargin + iX + 255), (float)backgroundMargin, (float)150, (float)bannerHeight), ",");
			GUI.skin.label.alignment = TextAnchor.UpperLeft;
			GUI.Label(new Rect((float)(backgroundMargin + topMargin), (float)(backgroundMargin + topMargin + bannerHeight), wSize.x - backgroundMargin * 2 - topMargin * 2, wSize.y), "\nSome rotations ago, my wife " + colorText + "Flufinette</color> got murdered.\n\n" + "I was an adventurer back in the days so I dusted off my old equipment to go on a vengeful quest" + " ...also for gold, the " + colorText + "Union of Pensioners Adventurers</color> does not pay me nearly enough!\n\n" + "After many adventures, I discovered that the people of the nearby village, " + colorText + "Namok</color>, tricked me for me to cleanse their dungeon of the \"evil\" presence inhabiting it.\n" + "\nTeeth are going to fly...\n\n");
			GUI.skin.label.alignment = TextAnchor.MiddleCenter;
			if (this.selectedQuestion == 0)
			{
				GUI.Label(new Rect((float)(backgroundMargin + topMargin), (float)posWindowImage, wSize.x - backgroundMargin * 2 - topMargin * 2, (float)bannerHeight), "During my adventures, I mostly used :");
				GUI.Label(new Rect((float)(X + replyPos[0]), (float)(posWindowImage + bannerHeight + topMargin), bSize.x, bSize.y), "My muscles");
				GUI.Label(new Rect((float)(X + replyPos[1]), (float)(posWindowImage + bannerHeight + topMargin), bSize.x, bSize.y), "Magic");
				GUI.Label(new Rect((float)(X + replyPos[2]), (float)(posWindowImage + bannerHeight + topMargin), bSize.x, bSize.y), "Cunning");
			}
			else if (this.selectedQuestion == 1)
			{
				GUI.Label(new Rect((float)(backgroundMargin + topMargin), (float)posWindowImage, wSize.x - backgroundMargin * 2 - topMargin * 2, (float)bannerHeight), "The Adventure Tax Bureau seized most of my riches, except :");
				GUI.Label(new Rect((float)(X + replyPos[0]), (float)(posWindowImage + bannerHeight + topMargin), bSize.x, bSize.y), "My potions");
				GUI.Label(new Rect((float)(X + replyPos[1]), (float)(posWindowImage + bannerHeight + topMargin), bSize.x, bSize.y), "My old sword");
				GUI.Label(new Rect((float)(X + replyPos[2]), (float)(posWindowImage + bannerHeight + topMargin), bSize.x, bSize.y), "My helmet");
			}
			else if (this.selectedQuestion == 2)
			{
				GUI.Label(new Rect((float)(backgroundMargin + topMargin), (float)posWindowImage, wSize.x - backgroundMargin * 2 - topMargin * 2, (float)bannerHeight), "A ceiling collapse buried my equipment, except :");
				GUI.Label(new Rect((float)(X + replyPos[0]), (float)(posWindowImage + bannerHeight + topMargin), bSize.x, bSize.y), "A magic staff");
				GUI.Label(new Rect((float)(X + replyPos[1]), (float)(posWindowImage + bannerHeight + topMargin), bSize.x, bSize.y), "A bow");
				GUI.Label(new Rect((float)(X + replyPos[2]), (float)(posWindowImage + bannerHeight + topMargin), bSize.x, bSize.y), "My gold");
			}
			else
			{
				GUI.Label(new Rect((float)(backgroundMargin + topMargin), (float)posWindowImage, wSize.x - backgroundMargin * 2 - topMargin * 2, (float)bannerHeight), "Ready to go ?");
				if (this.IsAValidName(this.playerName) == 1)
				{
					GUI.Label(new Rect((float)(X + replyPos[1]), (float)(posWindowImage + bannerHeight + topMargin), bSize.x, bSize.y), "Hell yeah!");
				}
				else if (this.IsAValidName(this.playerName) == 0)
				{
					GUI.Label(new Rect((float)(X + replyPos[1]), (float)(posWindowImage + bannerHeight + topMargin), bSize.x, bSize.y), "No, my name isn't valid :'(");
				}
				else if (this.IsAValidName(this.playerName) == -1)
				{
					GUI.Label(new Rect((float)(X + replyPos[1]), (float)(posWindowImage + bannerHeight + topMargin), bSize.x, bSize.y), "No, this profile already exists :'(");
				}
			}
		}
		GUI.skin.label.alignment = oldAlignment;
		// Forbidden characters are removed every frame after the text field, as in ArenaUI.
		this.playerName = this.CorrectionString(this.playerName);
		GUI.EndGroup();
		GUI.skin.label.alignment = oldAlignment;
		GUI.skin = this.skinMenu;
	}

	public virtual int IsAValidName(string str)
	{
		// Returns 0 for an empty name or a reserved device name (CON, PRN, AUX, NUL, COM1 to COM9,
		// LPT1 to LPT4, LST), compared case-insensitively. These are refused because profiles
		// become folder names. Returns -1 when the name exactly matches an existing profile,
		// case-sensitive, and 1 otherwise. For example "Con" gives 0, and "Bob" gives -1 if a Bob
		// folder exists.
		int ret;
		if (str == string.Empty)
		{
			ret = 0;
		}
		else if (str.ToLower() == "con" ||
			str.ToLower() == "prn" ||
			str.ToLower() == "aux" ||
			str.ToLower() == "nul" ||
			str.ToLower() == "com1" ||
			str.ToLower() == "com2" ||
			str.ToLower() == "com3" ||
			str.ToLower() == "com4" ||
			str.ToLower() == "com5" ||
			str.ToLower() == "com6" ||
			str.ToLower() == "com7" ||
			str.ToLower() == "com8" ||
			str.ToLower() == "com9" ||
			str.ToLower() == "lpt1" ||
			str.ToLower() == "lpt2" ||
			str.ToLower() == "lpt3" ||
			str.ToLower() == "lpt4" ||
			str.ToLower() == "lst")
		{
			ret = 0;
		}
		else
		{
			ret = 1;
			string profileName;
			// profiles is a UnityScript array, so it is walked through a runtime enumerator, and
			// each element is cast back to string.
			IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(this.profiles);
			while (enumerator.MoveNext())
			{
				profileName = (string)enumerator.Current;
				if (profileName == str)
				{
					ret = -1;
					break;
				}
			}
		}
		return ret;
	}

	public virtual string CorrectionString(string str)
	{
		// Removes path separators and other characters not allowed in file names, plus '.', '~',
		// '$' and '%', since the name becomes a folder under Saves/. For example "a.b/c:d" becomes
		// "abcd".
		str = str.Replace("/", string.Empty);
		str = str.Replace("\\", string.Empty);
		str = str.Replace("<", string.Empty);
		str = str.Replace(">", string.Empty);
		str = str.Replace(":", string.Empty);
		str = str.Replace("\"", string.Empty);
		str = str.Replace("|", string.Empty);
		str = str.Replace("?", string.Empty);
		str = str.Replace("*", string.Empty);
		str = str.Replace(".", string.Empty);
		str = str.Replace("~", string.Empty);
		str = str.Replace("$", string.Empty);
		str = str.Replace("%", string.Empty);
		return str;
	}

	public virtual void LoadGameUI()
	{
		// Load panel. Profile buttons fill the left column and the actions for the selected one
		// fill the right column. Height is 40 + n*40 + (n-1)*5 for more than two profiles, so 4
		// profiles give 215 px. Otherwise it is fixed at 125 px, the two-profile size.
		if (this.profiles.length == 0)
		{
			this.GetProfiles();
		}
		GUI.skin = this.skinLoadGame;
		int backgroundMargin = 20;
		int topMargin = 5;
		Vector2 bSize = new Vector2((float)300, (float)40);
		Vector2 wSize2 = new Vector2((float)550, (float)0);
		if (this.profiles.length > 2)
		{
			wSize2.y = backgroundMargin * 2 + this.profiles.length * bSize.y + (this.profiles.length - 1) * topMargin;
		}
		else
		{
			wSize2.y = backgroundMargin * 2 + 2 * bSize.y + topMargin;
		}
		// Centred in the area right of x = 400. Because this runs inside Menu's column group, the
		// window also moves with that group's vertical slide.
		GUI.DrawTexture(new Rect(400 + (Screen.width - 400) / 2 - wSize2.x / 2 - 5, Screen.height / 2 - wSize2.y / 2 - 5, wSize2.x + 10, wSize2.y + 10), this.squares[6]);
		GUI.BeginGroup(new Rect(400 + (Screen.width - 400) / 2 - wSize2.x / 2, Screen.height / 2 - wSize2.y / 2, wSize2.x, wSize2.y));
		GUI.DrawTexture(new Rect((float)0, (float)0, wSize2.x, wSize2.y), this.squares[3]);
		// A 5 px divider at x = 340 separates the profile list from the action column.
		GUI.DrawTexture(new Rect(bSize.x + backgroundMargin * 2, (float)0, (float)5, wSize2.y), this.squares[6]);
		int i;
		Vector2 dithicon;
		string str;
		Color guiColor;
		for (i = 0; i < this.profiles.length; i++)
		{
			GUI.Label(new Rect((float)backgroundMargin, (backgroundMargin + (bSize.y + topMargin) * i), (float)bSize.x, (float)bSize.y), new GUIContent(string.Empty, string.Empty + i));
			// The selected row gets a brighter button background and full-opacity text; the others
			// are dimmed.
			if (this.loadProfileSelected == i)
			{
				guiColor = GUI.color;
				guiColor.a = 0.55f;
				GUI.color = guiColor;
				GUI.DrawTexture(new Rect((float)backgroundMargin, (backgroundMargin + (bSize.y + topMargin) * i), (float)bSize.x, (float)bSize.y), this.squares[9]);
			}
			else
			{
				guiColor = GUI.color;
				guiColor.a = 0.45f;
				GUI.color = guiColor;
				GUI.DrawTexture(new Rect((float)backgroundMargin, (backgroundMargin + (bSize.y + topMargin) * i), (float)bSize.x, (float)bSize.y), this.squares[11]);
			}
			if (this.loadProfileSelected == i)
			{
				guiColor = GUI.color;
				guiColor.a = 1f;
				GUI.color = guiColor;
			}
			else
			{
				guiColor = GUI.color;
				guiColor.a = 0.7f;
				GUI.color = guiColor;
			}
			// The button is called through UnityRuntimeServices.Invoke because profile names come
			// out of the untyped array. A click toggles the selection and empties the delete bar.
			if (RuntimeServices.ToBool(UnityRuntimeServices.Invoke(typeof(GUI), "Button", new object[2] { new Rect((float)backgroundMargin, (backgroundMargin + (bSize.y + topMargin) * i), (float)bSize.x, (float)bSize.y), this.profiles[i] }, typeof(MonoBehaviour))))
			{
				this.holdDeleteProfile = 0;
				if (this.loadProfileSelected != i)
				{
					this.loadProfileSelected = i;
				}
				else
				{
					this.loadProfileSelected = -1;
				}
			}
			guiColor = GUI.color;
			guiColor.a = 1f;
			GUI.color = guiColor;
		}
		if (this.loadProfileSelected != -1)
		{
			// The action column is 550 - (80 + 300 + 3) = 167 px wide for its buttons.
			dithicon = new Vector2(wSize2.x - (backgroundMargin * 4 + bSize.x + 3), bSize.y);
			GUI.BeginGroup(new Rect(backgroundMargin * 2 + bSize.x + 5, (float)0, wSize2.x - (backgroundMargin * 2 + bSize.x + 3), wSize2.y));
			GUI.DrawTexture(new Rect((float)backgroundMargin, (float)backgroundMargin, dithicon.x, bSize.y), this.squares[6]);
			guiColor = GUI.color;
			guiColor.a = 1f;
			GUI.color = guiColor;
			str = "Load this save";
			if (this.language == 1)
			{
				str = "Charger la partie";
			}
			// Loading stores the name, calls SaveLoad.Loading on this object and remembers the
			// name for Continue. PrepareToStartGame("LoadGame") then hides the menu, and Update
			// creates the player afterwards.
			if (GUI.Button(new Rect((float)backgroundMargin, (float)backgroundMargin, dithicon.x, bSize.y), str))
			{
				this.playerName = (string)this.profiles[this.loadProfileSelected];
				((SaveLoad)this.GetComponent(typeof(SaveLoad))).Loading();
				PlayerPrefs.SetString("nameOfLastPlayer", this.playerName);
				StaticVariables.playerName = this.playerName;
				this.PrepareToStartGame("LoadGame");
			}
			guiColor = GUI.color;
			guiColor.a = 0.8f;
			GUI.color = guiColor;
			GUI.DrawTexture(new Rect((float)backgroundMargin, backgroundMargin + bSize.y + topMargin, dithicon.x, bSize.y), this.squares[6]);
			// The red fill is 167/100 * holdDeleteProfile px wide: empty at 0 and full at 100.
			GUI.DrawTexture(new Rect((float)backgroundMargin, backgroundMargin + bSize.y + topMargin, dithicon.x / 100 * this.holdDeleteProfile, bSize.y), this.squares[13]);
			guiColor = GUI.color;
			guiColor.a = 1f;
			GUI.color = guiColor;
			// RepeatButton reports true on every GUI event while it is held. The 0.05 s "Hold"
			// cooldown limits the fill to +2 per tick, so it reaches 100 after 50 ticks, about 2.5
			// s. The next tick deletes the profile. Resetting both timers on each tick stops
			// Update from draining the bar while it is held.
			if (GUI.RepeatButton(new Rect((float)backgroundMargin, backgroundMargin + bSize.y + topMargin, dithicon.x, bSize.y), this.sDeleteProfile))
			{
				if (this.Timers.Cooldown("Hold", (float)0.05))
				{
					if (this.holdDeleteProfile >= 100)
					{
						this.holdDeleteProfile = 0;
						this.DeleteProfile((string)this.profiles[this.loadProfileSelected]);
						this.loadProfileSelected = -1;
					}
					else
					{
						this.holdDeleteProfile += 2;
					}
					this.Timers.Reset("Hold");
					this.Timers.Reset("HoldDown");
				}
			}
			GUI.EndGroup();
		}
		GUI.EndGroup();
		GUI.skin = this.skinMenu;
		// The panel closes itself once the last profile has been deleted.
		if (this.profiles.length == 0)
		{
			this.loadPannel = false;
		}
	}

	public virtual void OptionsUI()
	{
		// Settings panel with three tabs. Most values are locals read from PlayerPrefs each frame
		// and written back as soon as an arrow is clicked, so no separate save step exists. The
		// tab also sets the row count: 5 for game, 3 for audio, 9 for graphics.
		string[] dialogSpeedTexts = null;
		string[] headBobbingTexts = null;
		int dialogSpeed = 0;
		int headBobbing = 0;
		int walkAnimation = 0;
		int fov = 0;
		int fullscreenMode = 0;
		int msaa = 0;
		int shadowDistance = 0;
		string[] shadowTexts = null;
		int vignette = 0;
		int bloom = 0;
		int ambientOcclusion = 0;
		string[] onOffTexts = null;
		int maxRows = 9;
		int rows = 5;
		if (this.ongletSettings == 1)
		{
			rows = 3;
		}
		else if (this.ongletSettings == 2)
		{
			rows = 9;
		}
		GUI.skin = this.skinOptions;
		int backgroundMargin = 20;
		int topMargin = 5;
		int textMargin = 6;
		Vector2 wSize = new Vector2((float)670, (float)0);
		// With a 670 px window, labels are 446.7 px wide and values 670 - 60 - 446.7 = 163.3 px
		// wide.
		Vector2 labelSize = new Vector2(wSize.x / 3 * 2, (float)40);
		Vector2 valueSize = new Vector2(wSize.x - backgroundMargin * 3 - labelSize.x, (float)40);
		// The window height follows the row count, rows*40 + 40. Its top is placed as if it had
		// all 9 rows (400 px), so the tabs stay put when switching. At 1080 px the top is at 540 -
		// 200 = 340.
		wSize.y = labelSize.y * rows + backgroundMargin * 2;
		int maxHeight = (int)(labelSize.y * maxRows + backgroundMargin * 2);
		Rect optionsWindow = new Rect(this.subWindow.x + this.subWindow.width / 2 - wSize.x / 2, this.subWindow.height / 2 - maxHeight / 2, wSize.x, wSize.y);
		TextAnchor oldAlignment = GUI.skin.label.alignment;
		// Sliders take the value width minus one 40 px square and 10 px: 113.3 by 30 px.
		Vector2 sliderSize = new Vector2(valueSize.x - valueSize.y - 10, valueSize.y - 10);
		GUI.DrawTexture(new Rect(optionsWindow.x - 5, optionsWindow.y - 5, optionsWindow.width + 10, optionsWindow.height + 10), this.squares[6]);
		GUI.DrawTexture(optionsWindow, this.squares[3]);
		Vector2 tabSize = new Vector2((float)150, (float)35);
		string[] tabs = new string[3] { "Game", "Audio", "Graphics" };
		if (this.language == 1)
		{
			tabs = new string[3] { "Jeu", "Son", "Graphismes" };
		}
		int i = 0;
		int tick;
		int[] oldVolumes;
		string applyText;
		int[] oldImage;
		bool left;
		bool right;
		Color guiColor;
		for (; i < Extensions.get_length(tabs); i++)
		{
			// Each tab is a textless button with the tooltip "onglet" plus its index. GUI.tooltip
			// then tells which tab is hovered, so it can be drawn at 0.65 instead of 0.55. The
			// active tab is drawn 5 px taller so it joins the window.
			if (GUI.Button(new Rect(optionsWindow.x + (tabSize.x + topMargin) * i, optionsWindow.y - tabSize.y - 5, tabSize.x, tabSize.y), new GUIContent(string.Empty, "onglet" + i)))
			{
				this.ongletSettings = i;
			}
			if (i != this.ongletSettings)
			{
				if (GUI.tooltip == "onglet" + i)
				{
					guiColor = GUI.color;
					guiColor.a = 0.65f;
					GUI.color = guiColor;
				}
				else
				{
					guiColor = GUI.color;
					guiColor.a = 0.55f;
					GUI.color = guiColor;
				}
				GUI.DrawTexture(new Rect(optionsWindow.x + (tabSize.x + topMargin) * i, optionsWindow.y - tabSize.y - 5, tabSize.x, tabSize.y), this.squares[3]);
			}
			else
			{
				guiColor = GUI.color;
				guiColor.a = 1f;
				GUI.color = guiColor;
				GUI.DrawTexture(new Rect(optionsWindow.x + (tabSize.x + topMargin) * i, optionsWindow.y - tabSize.y - 5, tabSize.x, tabSize.y + 5), this.squares[3]);
			}
			GUI.Label(new Rect(optionsWindow.x + (tabSize.x + topMargin) * i, optionsWindow.y - tabSize.y - 3, tabSize.x, tabSize.y), tabs[i]);
		}
		guiColor = GUI.color;
		guiColor.a = 1f;
		GUI.color = guiColor;
		GUI.BeginGroup(optionsWindow);
		if (this.ongletSettings == 0)
		{
			dialogSpeedTexts = new string[3] { "Slow", "Fast", "Very Fast" };
			headBobbingTexts = new string[3] { "Disabled", "Weak", "Normal" };
			if (this.language == 1)
			{
				dialogSpeedTexts = new string[3] { "Lent", "Rapide", "Très rapide" };
				headBobbingTexts = new string[3] { "Désactivé", "Faible", "Normal" };
			}
			// The game tab defaults are dialogue speed 0, head bobbing 2, walk animation 0 and a
			// 80 degree field of view.
			dialogSpeed = PlayerPrefs.GetInt("VitesseDialogue", 0);
			headBobbing = PlayerPrefs.GetInt("HeadBobbing", 2);
			walkAnimation = PlayerPrefs.GetInt("WalkAnimationFPS", 0);
			fov = PlayerPrefs.GetInt("FOV", 80);
		}
		else if (this.ongletSettings == 2)
		{
			// Guards against opening the graphics tab before Start has built the resolution list.
			if (this.resolutions == null)
			{
				this.ResolutionList();
			}
			fullscreenMode = PlayerPrefs.GetInt("Fullscreen", 1);
			msaa = PlayerPrefs.GetInt("MSAA", 8);
			shadowDistance = PlayerPrefs.GetInt("ShadowDistance", 2);
			shadowTexts = new string[3] { "No shadows", "Close", "Far" };
			if (this.language == 1)
			{
				shadowTexts = new string[3] { "Pas d'ombres", "Proche", "Lointaine" };
			}
			vignette = PlayerPrefs.GetInt("Vignette", 1);
			bloom = PlayerPrefs.GetInt("Bloom", 1);
			ambientOcclusion = PlayerPrefs.GetInt("AmbientOcclusion", 1);
			onOffTexts = new string[2] { "Off", "On" };
			if (this.language == 1)
			{
				onOffTexts = new string[2] { "Sans", "Avec" };
			}
		}
		// Row backgrounds alternate between 0.4 and 0.55 alpha, and a hovered row gets a light
		// blue tint at 0.5.
		i = 0;
		for (; i < rows; i++)
		{
			GUI.Label(new Rect((float)backgroundMargin, backgroundMargin + labelSize.y * i, labelSize.x, labelSize.y), new GUIContent(string.Empty, string.Empty + i));
			GUI.Label(new Rect(backgroundMargin * 2 + labelSize.x, backgroundMargin + labelSize.y * i, valueSize.x, valueSize.y), new GUIContent(string.Empty, string.Empty + i));
			if (GUI.tooltip == string.Empty + i)
			{
				GUI.color = new Color((float)0.8, (float)0.8, (float)1);
			}
			if (i % 2 == 0)
			{
				guiColor = GUI.color;
				guiColor.a = 0.4f;
				GUI.color = guiColor;
			}
			else
			{
				guiColor = GUI.color;
				guiColor.a = 0.55f;
				GUI.color = guiColor;
			}
			if (GUI.tooltip == string.Empty + i)
			{
				guiColor = GUI.color;
				guiColor.a = 0.5f;
				GUI.color = guiColor;
			}
			// In the graphics tab, row 1's label area is shortened by one value width so the Apply
			// button fits beside it, and that button slot gets a brighter background.
			if (this.ongletSettings == 2 && i == 1)
			{
				GUI.DrawTexture(new Rect((float)backgroundMargin, backgroundMargin + labelSize.y * i, labelSize.x - backgroundMargin - valueSize.x, labelSize.y), this.squares[11]);
				float brighterAlpha = GUI.color.a + 0.2f;
				guiColor = GUI.color;
				guiColor.a = brighterAlpha;
				GUI.color = guiColor;
				GUI.DrawTexture(new Rect(backgroundMargin + labelSize.x - valueSize.x, backgroundMargin + labelSize.y * i, valueSize.x, labelSize.y), this.squares[9]);
				float darkerAlpha = GUI.color.a - 0.2f;
				guiColor = GUI.color;
				guiColor.a = darkerAlpha;
				GUI.color = guiColor;
			}
			else
			{
				GUI.DrawTexture(new Rect((float)backgroundMargin, backgroundMargin + labelSize.y * i, labelSize.x, labelSize.y), this.squares[11]);
			}
			GUI.DrawTexture(new Rect(backgroundMargin * 2 + labelSize.x, backgroundMargin + labelSize.y * i, valueSize.x, valueSize.y), this.squares[11]);
			GUI.color = new Color((float)1, (float)1, (float)1);
		}
		if (this.ongletSettings == 0)
		{
			if (this.language == 1)
			{
				GUI.skin.label.alignment = TextAnchor.MiddleLeft;
				GUI.Label(new Rect((float)(backgroundMargin + textMargin), backgroundMargin + labelSize.y * 0, labelSize.x, labelSize.y), "Langue");
				GUI.Label(new Rect((float)(backgroundMargin + textMargin), backgroundMargin + labelSize.y * 1, labelSize.x, labelSize.y), "Vitesse de défilement des dialogues");
				GUI.Label(new Rect((float)(backgroundMargin + textMargin), backgroundMargin + labelSize.y * 2, labelSize.x, labelSize.y), "Mouvements des bras lors du déplacement (1ère personne)");
				GUI.Label(new Rect((float)(backgroundMargin + textMargin), backgroundMargin + labelSize.y * 3, labelSize.x, labelSize.y), "Balancement de tête lors du déplacement (1ère personne)");
				GUI.Label(new Rect((float)(backgroundMargin + textMargin), backgroundMargin + labelSize.y * 4, labelSize.x, labelSize.y), "Champs de vision (FOV)");
				GUI.skin.label.alignment = oldAlignment;
				GUI.Label(new Rect(backgroundMargin * 2 + labelSize.x, backgroundMargin + labelSize.y * 0, valueSize.x, valueSize.y), "Français");
				if (walkAnimation == 1)
				{
					GUI.Label(new Rect(backgroundMargin * 2 + labelSize.x, backgroundMargin + labelSize.y * 2, valueSize.x, valueSize.y), "Avec");
				}
				else
				{
					GUI.Label(new Rect(backgroundMargin * 2 + labelSize.x, backgroundMargin + labelSize.y * 2, valueSize.x, valueSize.y), "Sans");
				}
			}
			else
			{
				GUI.skin.label.alignment = TextAnchor.MiddleLeft;
				GUI.Label(new Rect((float)(backgroundMargin + textMargin), backgroundMargin + labelSize.y * 0, labelSize.x, labelSize.y), "Language");
				GUI.Label(new Rect((float)(backgroundMargin + textMargin), backgroundMargin + labelSize.y * 1, labelSize.x, labelSize.y), "NPC's dialogs speed");
				GUI.Label(new Rect((float)(backgroundMargin + textMargin), backgroundMargin + labelSize.y * 2, labelSize.x, labelSize.y), "Arms swinging while walking (first person view)");
				GUI.Label(new Rect((float)(backgroundMargin + textMargin), backgroundMargin + labelSize.y * 3, labelSize.x, labelSize.y), "Head (camera) bobbing while walking (first person view)");
				GUI.Label(new Rect((float)(backgroundMargin + textMargin), backgroundMargin + labelSize.y * 4, labelSize.x, labelSize.y), "Field of view (FOV)");
				GUI.skin.label.alignment = oldAlignment;
				GUI.Label(new Rect(backgroundMargin * 2 + labelSize.x, backgroundMargin + labelSize.y * 0, valueSize.x, valueSize.y), "English");
				if (walkAnimation == 1)
				{
					GUI.Label(new Rect(backgroundMargin * 2 + labelSize.x, backgroundMargin + labelSize.y * 2, valueSize.x, valueSize.y), "Enabled");
				}
				else
				{
					GUI.Label(new Rect(backgroundMargin * 2 + labelSize.x, backgroundMargin + labelSize.y * 2, valueSize.x, valueSize.y), "Disabled");
				}
			}
			// dialogSpeed and headBobbing index three-entry arrays. The arrow rules below keep
			// them between 0 and 2.
			GUI.Label(new Rect(backgroundMargin * 2 + labelSize.x, backgroundMargin + labelSize.y * 1, valueSize.x, valueSize.y), dialogSpeedTexts[dialogSpeed]);
			GUI.Label(new Rect(backgroundMargin * 2 + labelSize.x, backgroundMargin + labelSize.y * 3, valueSize.x, valueSize.y), headBobbingTexts[headBobbing]);
			GUI.Label(new Rect(backgroundMargin * 2 + labelSize.x, backgroundMargin + labelSize.y * 4, valueSize.x, valueSize.y), fov + "°");
		}
		else if (this.ongletSettings == 1)
		{
			if (this.language == 1)
			{
				GUI.skin.label.alignment = TextAnchor.MiddleLeft;
				GUI.Label(new Rect((float)(backgroundMargin + textMargin), backgroundMargin + labelSize.y * 0, labelSize.x, labelSize.y), "Volume son");
				GUI.Label(new Rect((float)(backgroundMargin + textMargin), backgroundMargin + labelSize.y * 1, labelSize.x, labelSize.y), "Volume musique");
				GUI.Label(new Rect((float)(backgroundMargin + textMargin), backgroundMargin + labelSize.y * 2, labelSize.x, labelSize.y), "Volume dialogues");
				GUI.skin.label.alignment = oldAlignment;
			}
			else
			{
				GUI.skin.label.alignment = TextAnchor.MiddleLeft;
				GUI.Label(new Rect((float)(backgroundMargin + textMargin), backgroundMargin + labelSize.y * 0, labelSize.x, labelSize.y), "Sound volume");
				GUI.Label(new Rect((float)(backgroundMargin + textMargin), backgroundMargin + labelSize.y * 1, labelSize.x, labelSize.y), "Music volume");
				GUI.Label(new Rect((float)(backgroundMargin + textMargin), backgroundMargin + labelSize.y * 2, labelSize.x, labelSize.y), "Dialogs volume");
				GUI.skin.label.alignment = oldAlignment;
			}
			// Volumes are compared with a copy taken before the sliders, so PlayerPrefs is written
			// only on frames where a value changed. A music change also updates the playing music
			// through StaticVariables.sMusic.
			oldVolumes = new int[3] { this.volumeSound, this.volumeMusic, this.volumeVoice };
			guiColor = GUI.color;
			guiColor.a = 0.5f;
			GUI.color = guiColor;
			i = 0;
			for (; i < 3; i++)
			{
				GUI.DrawTexture(new Rect(5 + backgroundMargin * 2 + labelSize.x, backgroundMargin + labelSize.y * i + 5, sliderSize.x, sliderSize.y), this.squares[6]);
				tick = 0;
				// Nine 1 px tick marks split each slider into tenths.
				for (; tick < 9; tick++)
				{
					GUI.DrawTexture(new Rect(5 + backgroundMargin + labelSize.x + backgroundMargin + (tick + 1) * (sliderSize.x / 10), backgroundMargin + labelSize.y * i + 5, (float)1, sliderSize.y), this.squares[7]);
				}
			}
			guiColor = GUI.color;
			guiColor.a = 1f;
			GUI.color = guiColor;
			// The fill is slider width / 10 * value, so a volume of 5 fills half of it.
			GUI.DrawTexture(new Rect(5 + backgroundMargin * 2 + labelSize.x, backgroundMargin + labelSize.y * 0 + 5, sliderSize.x / 10 * this.volumeSound, sliderSize.y), this.squares[6]);
			GUI.Label(new Rect(7 + backgroundMargin + labelSize.x + backgroundMargin + sliderSize.x, backgroundMargin + labelSize.y * 0, valueSize.y, valueSize.y), string.Empty + this.volumeSound);
			// Casting the slider result to int truncates it, so a value counts as 10 only at the
			// far right end.
			this.volumeSound = (int)GUI.HorizontalSlider(new Rect(5 + backgroundMargin * 2 + labelSize.x, backgroundMargin + labelSize.y * 0, sliderSize.x, valueSize.y), (float)this.volumeSound, (float)0, (float)10);
			GUI.DrawTexture(new Rect(5 + backgroundMargin * 2 + labelSize.x, backgroundMargin + labelSize.y * 1 + 5, sliderSize.x / 10 * this.volumeMusic, sliderSize.y), this.squares[6]);
			GUI.Label(new Rect(7 + backgroundMargin + labelSize.x + backgroundMargin + sliderSize.x, backgroundMargin + labelSize.y * 1, valueSize.y, valueSize.y), string.Empty + this.volumeMusic);
			this.volumeMusic = (int)GUI.HorizontalSlider(new Rect(5 + backgroundMargin * 2 + labelSize.x, backgroundMargin + labelSize.y * 1, sliderSize.x, valueSize.y), (float)this.volumeMusic, (float)0, (float)10);
			GUI.DrawTexture(new Rect(5 + backgroundMargin * 2 + labelSize.x, backgroundMargin + labelSize.y * 2 + 5, sliderSize.x / 10 * this.volumeVoice, sliderSize.y), this.squares[6]);
			GUI.Label(new Rect(7 + backgroundMargin + labelSize.x + backgroundMargin + sliderSize.x, backgroundMargin + labelSize.y * 2, valueSize.y, valueSize.y), string.Empty + this.volumeVoice);
			this.volumeVoice = (int)GUI.HorizontalSlider(new Rect(5 + backgroundMargin * 2 + labelSize.x, backgroundMargin + labelSize.y * 2, sliderSize.x, valueSize.y), (float)this.volumeVoice, (float)0, (float)10);
			if (this.volumeSound != oldVolumes[0])
			{
				PlayerPrefs.SetInt("VolumeSound", this.volumeSound);
			}
			if (this.volumeMusic != oldVolumes[1])
			{
				PlayerPrefs.SetInt("VolumeMusic", this.volumeMusic);
				if ((bool)StaticVariables.sMusic)
				{
					StaticVariables.sMusic.UpdateVolume();
				}
			}
			if (this.volumeVoice != oldVolumes[2])
			{
				PlayerPrefs.SetInt("VolumeVoice", this.volumeVoice);
			}
		}
		else if (this.ongletSettings == 2)
		{
			applyText = "Apply";
			GUI.skin.label.alignment = TextAnchor.MiddleLeft;
			// "Bloom" reads the same in both languages, so it is drawn once here instead of in
			// each language branch.
			GUI.Label(new Rect((float)(backgroundMargin + textMargin), backgroundMargin + labelSize.y * 5, labelSize.x, labelSize.y), "Bloom");
			GUI.skin.label.alignment = oldAlignment;
			GUI.Label(new Rect(backgroundMargin * 2 + labelSize.x, backgroundMargin + labelSize.y * 4, valueSize.x, valueSize.y), onOffTexts[vignette]);
			GUI.Label(new Rect(backgroundMargin * 2 + labelSize.x, backgroundMargin + labelSize.y * 5, valueSize.x, valueSize.y), onOffTexts[bloom]);
			GUI.Label(new Rect(backgroundMargin * 2 + labelSize.x, backgroundMargin + labelSize.y * 6, valueSize.x, valueSize.y), onOffTexts[ambientOcclusion]);
			GUI.skin.label.alignment = TextAnchor.MiddleLeft;
			if (this.language == 1)
			{
				applyText = "Appliquer";
				GUI.Label(new Rect((float)(backgroundMargin + textMargin), backgroundMargin + labelSize.y * 0, labelSize.x, labelSize.y), "Mode plein écran");
				GUI.Label(new Rect((float)(backgroundMargin + textMargin), backgroundMargin + labelSize.y * 1, labelSize.x, labelSize.y), "Résolution d'écran");
				GUI.Label(new Rect((float)(backgroundMargin + textMargin), backgroundMargin + labelSize.y * 2, labelSize.x, labelSize.y), "Anti-aliasing (MSAA)");
				GUI.Label(new Rect((float)(backgroundMargin + textMargin), backgroundMargin + labelSize.y * 3, labelSize.x, labelSize.y), "Distance maximale d'affichage des ombres");
				GUI.Label(new Rect((float)(backgroundMargin + textMargin), backgroundMargin + labelSize.y * 4, labelSize.x, labelSize.y), "Vignette <i>(bordure d'écran assombrie)</i>");
				GUI.Label(new Rect((float)(backgroundMargin + textMargin), backgroundMargin + labelSize.y * 6, labelSize.x, labelSize.y), "Occlusion ambiante");
				GUI.Label(new Rect((float)(backgroundMargin + textMargin), backgroundMargin + labelSize.y * 7, labelSize.x, labelSize.y), "Contraste");
				GUI.Label(new Rect((float)(backgroundMargin + textMargin), backgroundMargin + labelSize.y * 8, labelSize.x, labelSize.y), "Luminosité");
				GUI.skin.label.alignment = oldAlignment;
				GUI.Label(new Rect(backgroundMargin * 2 + labelSize.x, backgroundMargin + labelSize.y * 0, valueSize.x, valueSize.y), fullscreenMode != 1 ? "Fenetré" : "Plein écran");
			}
			else
			{
				GUI.Label(new Rect((float)(backgroundMargin + textMargin), backgroundMargin + labelSize.y * 0, labelSize.x, labelSize.y), "Fullscreen mode");
				GUI.Label(new Rect((float)(backgroundMargin + textMargin), backgroundMargin + labelSize.y * 1, labelSize.x, labelSize.y), "Screen resolution");
				GUI.Label(new Rect((float)(backgroundMargin + textMargin), backgroundMargin + labelSize.y * 2, labelSize.x, labelSize.y), "Anti-aliasing (MSAA)");
				GUI.Label(new Rect((float)(backgroundMargin + textMargin), backgroundMargin + labelSize.y * 3, labelSize.x, labelSize.y), "Max shadows rendering distance");
				GUI.Label(new Rect((float)(backgroundMargin + textMargin), backgroundMargin + labelSize.y * 4, labelSize.x, labelSize.y), "Vignetting <i>(dark screen borders)</i>");
				GUI.Label(new Rect((float)(backgroundMargin + textMargin), backgroundMargin + labelSize.y * 6, labelSize.x, labelSize.y), "Ambient occlusion");
				GUI.Label(new Rect((float)(backgroundMargin + textMargin), backgroundMargin + labelSize.y * 7, labelSize.x, labelSize.y), "Contrast");
				GUI.Label(new Rect((float)(backgroundMargin + textMargin), backgroundMargin + labelSize.y * 8, labelSize.x, labelSize.y), "Brightness");
				GUI.skin.label.alignment = oldAlignment;
				if (fullscreenMode == 1)
				{
					GUI.Label(new Rect(backgroundMargin * 2 + labelSize.x, backgroundMargin + labelSize.y * 0, valueSize.x, valueSize.y), "Fullscreen");
				}
				else
				{
					GUI.Label(new Rect(backgroundMargin * 2 + labelSize.x, backgroundMargin + labelSize.y * 0, valueSize.x, valueSize.y), "Window");
				}
			}
			// Apply writes the selected resolution to PlayerPrefs and applies it with the
			// Fullscreen preference. Moving the arrows alone only changes the selection.
			if (GUI.Button(new Rect(backgroundMargin + labelSize.x - valueSize.x, backgroundMargin + labelSize.y * 1, valueSize.x, labelSize.y), applyText))
			{
				if (this.resoElemSelected != -1)
				{
					PlayerPrefs.SetInt("ScreenResolutionX", this.resolutions[this.resoElemSelected].width);
					PlayerPrefs.SetInt("ScreenResolutionY", this.resolutions[this.resoElemSelected].height);
					Screen.SetResolution(this.resolutions[this.resoElemSelected].width, this.resolutions[this.resoElemSelected].height, fullscreenMode == 1);
				}
			}
			// Falls back to the current screen size if the index is past the end of the list.
			if (Extensions.get_length(this.resolutions) > this.resoElemSelected)
			{
				GUI.Label(new Rect(backgroundMargin * 2 + labelSize.x, backgroundMargin + labelSize.y * 1, valueSize.x, valueSize.y), this.resolutions[this.resoElemSelected].width + "x" + this.resolutions[this.resoElemSelected].height);
			}
			else
			{
				GUI.Label(new Rect(backgroundMargin * 2 + labelSize.x, backgroundMargin + labelSize.y * 1, valueSize.x, valueSize.y), Screen.width + "x" + Screen.height);
			}
			if (msaa > 0)
			{
				GUI.Label(new Rect(backgroundMargin * 2 + labelSize.x, backgroundMargin + labelSize.y * 2, valueSize.x, valueSize.y), "x" + msaa);
			}
			else if (this.language == 1)
			{
				GUI.Label(new Rect(backgroundMargin * 2 + labelSize.x, backgroundMargin + labelSize.y * 2, valueSize.x, valueSize.y), "Désactivé");
			}
			else
			{
				GUI.Label(new Rect(backgroundMargin * 2 + labelSize.x, backgroundMargin + labelSize.y * 2, valueSize.x, valueSize.y), "Off");
			}
			GUI.Label(new Rect(backgroundMargin * 2 + labelSize.x, backgroundMargin + labelSize.y * 3, valueSize.x, valueSize.y), shadowTexts[shadowDistance]);
			// Contrast and brightness use the same change detection as the volumes, but pass new
			// values to StaticVariables instead of writing PlayerPrefs here.
			oldImage = new int[2] { this.contrast, this.luminosity };
			guiColor = GUI.color;
			guiColor.a = 0.5f;
			GUI.color = guiColor;
			i = 0;
			for (; i < Extensions.get_length(oldImage); i++)
			{
				GUI.DrawTexture(new Rect(5 + backgroundMargin * 2 + labelSize.x, backgroundMargin + labelSize.y * (i + 7) + 5, sliderSize.x, sliderSize.y), this.squares[6]);
				tick = 0;
				for (; tick < 9; tick++)
				{
					GUI.DrawTexture(new Rect(5 + backgroundMargin + labelSize.x + backgroundMargin + (tick + 1) * (sliderSize.x / 10), backgroundMargin + labelSize.y * (i + 7) + 5, (float)1, sliderSize.y), this.squares[7]);
				}
			}
			guiColor = GUI.color;
			guiColor.a = 1f;
			GUI.color = guiColor;
			GUI.DrawTexture(new Rect(5 + backgroundMargin * 2 + labelSize.x, backgroundMargin + labelSize.y * 7 + 5, sliderSize.x / 10 * this.contrast, sliderSize.y), this.squares[6]);
			GUI.Label(new Rect(7 + backgroundMargin + labelSize.x + backgroundMargin + sliderSize.x, backgroundMargin + labelSize.y * 7, valueSize.y, valueSize.y), string.Empty + this.contrast);
			this.contrast = (int)GUI.HorizontalSlider(new Rect(5 + backgroundMargin * 2 + labelSize.x, backgroundMargin + labelSize.y * 7, sliderSize.x, valueSize.y), (float)this.contrast, (float)0, (float)10);
			GUI.DrawTexture(new Rect(5 + backgroundMargin * 2 + labelSize.x, backgroundMargin + labelSize.y * 8 + 5, sliderSize.x / 10 * this.luminosity, sliderSize.y), this.squares[6]);
			GUI.Label(new Rect(7 + backgroundMargin + labelSize.x + backgroundMargin + sliderSize.x, backgroundMargin + labelSize.y * 8, valueSize.y, valueSize.y), string.Empty + this.luminosity);
			this.luminosity = (int)GUI.HorizontalSlider(new Rect(5 + backgroundMargin * 2 + labelSize.x, backgroundMargin + labelSize.y * 8, sliderSize.x, valueSize.y), (float)this.luminosity, (float)0, (float)10);
			if (this.contrast != oldImage[0])
			{
				StaticVariables.SetContrast(this.contrast);
			}
			if (this.luminosity != oldImage[1])
			{
				StaticVariables.SetLuminosity(this.luminosity);
			}
		}
		i = 0;
		// Decides which arrows each row gets so values stay in range. Game tab: language 0 to 1,
		// dialogue speed 0 to 2, walk animation 0 to 1, head bobbing 0 to 2, field of view 60 to
		// 100. Graphics tab: fullscreen 0 or 1, resolution index within the list, MSAA 0 to 8,
		// shadows 0 to 2, and on/off toggles.
		for (; i < rows; i++)
		{
			left = false;
			right = false;
			if (this.ongletSettings == 0)
			{
				if (i == 0 && this.language > 0 || (i == 1 && dialogSpeed > 0 || (i == 2 && walkAnimation > 0 || (i == 3 && headBobbing > 0 || i == 4 && fov > 60))))
				{
					left = true;
				}
				if (i == 0 && this.language < 1 || (i == 1 && dialogSpeed < 2 || (i == 2 && walkAnimation < 1 || (i == 3 && headBobbing < 2 || i == 4 && fov < 100))))
				{
					right = true;
				}
			}
			else if (this.ongletSettings == 2)
			{
				if (i == 0 && fullscreenMode == 1 || (i == 1 && this.resoElemSelected > 0 || (i == 2 && msaa > 0 || (i == 3 && shadowDistance > 0 || (i == 4 && vignette == 1 || (i == 5 && bloom == 1 || i == 6 && ambientOcclusion == 1))))))
				{
					left = true;
				}
				if (i == 0 && fullscreenMode == 0 || (i == 1 && this.resoElemSelected < Extensions.get_length(this.resolutions) - 1 || (i == 2 && msaa < 8 || (i == 3 && shadowDistance < 2 || (i == 4 && vignette == 0 || (i == 5 && bloom == 0 || i == 6 && ambientOcclusion == 0))))))
				{
					right = true;
				}
			}
			if (left)
			{
				// The field of view uses a RepeatButton so holding it keeps stepping, one degree
				// per 0.2 s "RepeatBut" cooldown. Going from 60 to 100 takes 40 steps, about 8 s.
				if (this.ongletSettings == 0 && i == 4)
				{
					if (GUI.RepeatButton(new Rect(backgroundMargin * 2 + labelSize.x, backgroundMargin + labelSize.y * i, valueSize.y, valueSize.y), "<") && this.Timers.Cooldown("RepeatBut", 0.2f))
					{
						fov--;
						PlayerPrefs.SetInt("FOV", fov);
						this.Timers.Reset("RepeatBut");
						// In game, RefreshPlayerPrefs is sent to this object and to the player so
						// they reload the changed preference right away. The receiver is optional.
						if (this.inGame)
						{
							this.gameObject.SendMessage("RefreshPlayerPrefs", SendMessageOptions.DontRequireReceiver);
							GameObject.FindGameObjectWithTag("Player").SendMessage("RefreshPlayerPrefs", SendMessageOptions.DontRequireReceiver);
						}
					}
				}
				else if (GUI.Button(new Rect(backgroundMargin * 2 + labelSize.x, backgroundMargin + labelSize.y * i, valueSize.y, valueSize.y), "<"))
				{
					if (this.ongletSettings == 0)
					{
						if (i == 0)
						{
							// Language is binary, so both arrows flip it with ChangeIntAsBoolean.
							// LanguageChanged then saves it and notifies every object.
							this.language = this.ChangeIntAsBoolean(this.language);
							this.LanguageChanged();
						}
						else if (i == 1)
						{
							PlayerPrefs.SetInt("VitesseDialogue", dialogSpeed - 1);
						}
						else if (i == 2)
						{
							walkAnimation = this.ChangeIntAsBoolean(walkAnimation);
							PlayerPrefs.SetInt("WalkAnimationFPS", walkAnimation);
							if (this.inGame)
							{
								this.gameObject.SendMessage("RefreshPlayerPrefs", SendMessageOptions.DontRequireReceiver);
								GameObject.FindGameObjectWithTag("Player").SendMessage("RefreshPlayerPrefs", SendMessageOptions.DontRequireReceiver);
							}
						}
						else if (i == 3)
						{
							headBobbing--;
							PlayerPrefs.SetInt("HeadBobbing", headBobbing);
							if (this.inGame)
							{
								this.gameObject.SendMessage("RefreshPlayerPrefs", SendMessageOptions.DontRequireReceiver);
								GameObject.FindGameObjectWithTag("Player").SendMessage("RefreshPlayerPrefs", SendMessageOptions.DontRequireReceiver);
							}
						}
					}
					else if (this.ongletSettings == 2)
					{
						if (i == 0)
						{
							PlayerPrefs.SetInt("Fullscreen", 0);
							Screen.fullScreen = false;
						}
						else if (i == 1)
						{
							// Only moves the selection. Apply commits it.
							this.resoElemSelected--;
						}
						else if (i == 2)
						{
							// Halving steps MSAA down 8, 4, 2, and the 1 that follows 2 is mapped
							// to 0. The right arrow steps up 0, 2, 4, 8.
							msaa /= 2;
							if (msaa == 1)
							{
								msaa = 0;
							}
							PlayerPrefs.SetInt("MSAA", msaa);
							QualitySettings.antiAliasing = msaa;
						}
						else if (i == 3)
						{
							// Shadow distance is 75 units per step, so stepping from 2 to 1 goes
							// from 150 to 75.
							shadowDistance--;
							PlayerPrefs.SetInt("ShadowDistance", shadowDistance);
							QualitySettings.shadowDistance = (float)(shadowDistance * 75);
						}
						else if (i == 4)
						{
							// Vignette, bloom and ambient occlusion are switched through
							// StaticVariables. Their labels above are read from the Vignette,
							// Bloom and AmbientOcclusion preference keys.
							StaticVariables.Vignette(false);
						}
						else if (i == 5)
						{
							StaticVariables.Bloom(false);
						}
						else if (i == 6)
						{
							StaticVariables.AmbientOcclusion(false);
						}
					}
				}
			}
			if (right)
			{
				if (this.ongletSettings == 0 && i == 4)
				{
					if (GUI.RepeatButton(new Rect(backgroundMargin + labelSize.x + backgroundMargin + valueSize.x - valueSize.y, backgroundMargin + labelSize.y * i, valueSize.y, valueSize.y), ">") && this.Timers.Cooldown("RepeatBut", 0.2f))
					{
						fov++;
						PlayerPrefs.SetInt("FOV", fov);
						this.Timers.Reset("RepeatBut");
						if (this.inGame)
						{
							this.gameObject.SendMessage("RefreshPlayerPrefs", SendMessageOptions.DontRequireReceiver);
							GameObject.FindGameObjectWithTag("Player").SendMessage("RefreshPlayerPrefs", SendMessageOptions.DontRequireReceiver);
						}
					}
				}
				else if (GUI.Button(new Rect(backgroundMargin + labelSize.x + backgroundMargin + valueSize.x - valueSize.y, backgroundMargin + labelSize.y * i, valueSize.y, valueSize.y), ">"))
				{
					if (this.ongletSettings == 0)
					{
						if (i == 0)
						{
							this.language = this.ChangeIntAsBoolean(this.language);
							this.LanguageChanged();
						}
						else if (i == 1)
						{
							PlayerPrefs.SetInt("VitesseDialogue", dialogSpeed + 1);
						}
						else if (i == 2)
						{
							walkAnimation = this.ChangeIntAsBoolean(walkAnimation);
							PlayerPrefs.SetInt("WalkAnimationFPS", walkAnimation);
							if (this.inGame)
							{
								this.gameObject.SendMessage("RefreshPlayerPrefs", SendMessageOptions.DontRequireReceiver);
								GameObject.FindGameObjectWithTag("Player").SendMessage("RefreshPlayerPrefs", SendMessageOptions.DontRequireReceiver);
							}
						}
						else if (i == 3)
						{
							headBobbing++;
							PlayerPrefs.SetInt("HeadBobbing", headBobbing);
							if (this.inGame)
							{
								this.gameObject.SendMessage("RefreshPlayerPrefs", SendMessageOptions.DontRequireReceiver);
								GameObject.FindGameObjectWithTag("Player").SendMessage("RefreshPlayerPrefs", SendMessageOptions.DontRequireReceiver);
							}
						}
					}
					else if (this.ongletSettings == 2)
					{
						if (i == 0)
						{
							PlayerPrefs.SetInt("Fullscreen", 1);
							Screen.fullScreen = true;
						}
						else if (i == 1)
						{
							this.resoElemSelected++;
						}
						else if (i == 2)
						{
							if (msaa == 0)
							{
								msaa = 2;
							}
							else
							{
								msaa *= 2;
							}
							PlayerPrefs.SetInt("MSAA", msaa);
							QualitySettings.antiAliasing = msaa;
						}
						else if (i == 3)
						{
							shadowDistance++;
							PlayerPrefs.SetInt("ShadowDistance", shadowDistance);
							QualitySettings.shadowDistance = (float)(shadowDistance * 75);
						}
						else if (i == 4)
						{
							StaticVariables.Vignette(true);
						}
						else if (i == 5)
						{
							StaticVariables.Bloom(true);
						}
						else if (i == 6)
						{
							StaticVariables.AmbientOcclusion(true);
						}
					}
				}
			}
		}
		GUI.EndGroup();
		GUI.skin.label.alignment = oldAlignment;
		GUI.skin = this.skinMenu;
	}

	public virtual void ControlsUI()
	{
		// Controls panel. The keyboard tab lists bindings from cInput, 13 per page, in a window
		// 13*39 + 60 = 567 px tall. The mouse tab shrinks the window to 6*37 + 60 = 282 px and
		// holds sensitivity, inversion and cursor options.
		GUI.skin = this.skinOptions;
		int backgroundMargin = 20;
		int lineHeight = 37;
		int linesPerPage = 13;
		Vector2 wSize = new Vector2((float)600, (float)(linesPerPage * (lineHeight + 2) + backgroundMargin * 3));
		Rect controlsWindow = new Rect(this.subWindow.x + this.subWindow.width / 2 - wSize.x / 2, this.subWindow.height / 2 - wSize.y / 2, wSize.x, wSize.y);
		int textMargin = 6;
		Vector2 labelSize = new Vector2(wSize.x / 3 * 1.2f, (float)lineHeight);
		Vector2 keySize = new Vector2((wSize.x - backgroundMargin * 3 - labelSize.x) / 2 - backgroundMargin / 2, (float)lineHeight);
		TextAnchor oldAlignment = GUI.skin.label.alignment;
		if (this.ongletControls == 1)
		{
			controlsWindow = new Rect(this.subWindow.x + this.subWindow.width / 2 - wSize.x / 2, this.subWindow.height / 2 - wSize.y / 2, wSize.x, labelSize.y * 6 + backgroundMargin * 3);
		}
		GUI.DrawTexture(new Rect(controlsWindow.x - 5, controlsWindow.y - 5, controlsWindow.width + 10, controlsWindow.height + 10), this.squares[6]);
		GUI.DrawTexture(controlsWindow, this.squares[3]);
		Vector2 tabSize = new Vector2((float)150, (float)35);
		string[] tabs = new string[2] { "Keyboard", "Mouse" };
		if (this.language == 1)
		{
			tabs = new string[2] { "Clavier", "Souris" };
		}
		int k = 0;
		int line;
		string[] keyTexts;
		string[] pageTexts;
		float[] oldSensitivities;
		bool prefsChanged;
		Vector2 sliderSize;
		int tick;
		Color guiColor;
		for (; k < 2; k++)
		{
			if (GUI.Button(new Rect(controlsWindow.x + tabSize.x * k, controlsWindow.y - tabSize.y - 5, tabSize.x, tabSize.y), new GUIContent(string.Empty, "onglet" + k)))
			{
				this.ongletControls = k;
			}
			if (k != this.ongletControls)
			{
				if (GUI.tooltip == "onglet" + k)
				{
					guiColor = GUI.color;
					guiColor.a = 0.65f;
					GUI.color = guiColor;
				}
				else
				{
					guiColor = GUI.color;
					guiColor.a = 0.55f;
					GUI.color = guiColor;
				}
				GUI.DrawTexture(new Rect(controlsWindow.x + tabSize.x * k, controlsWindow.y - tabSize.y - 5, tabSize.x, tabSize.y), this.squares[3]);
			}
			else
			{
				guiColor = GUI.color;
				guiColor.a = 1f;
				GUI.color = guiColor;
				GUI.DrawTexture(new Rect(controlsWindow.x + tabSize.x * k, controlsWindow.y - tabSize.y - 5, tabSize.x, tabSize.y + 5), this.squares[3]);
			}
			GUI.Label(new Rect(controlsWindow.x + tabSize.x * k, controlsWindow.y - tabSize.y - 3, tabSize.x, tabSize.y), tabs[k]);
		}
		guiColor = GUI.color;
		guiColor.a = 1f;
		GUI.color = guiColor;
		GUI.BeginGroup(controlsWindow);
		if (this.ongletControls == 0)
		{
			labelSize = new Vector2(wSize.x / 3 * 1.2f, (float)lineHeight);
			guiColor = GUI.color;
			guiColor.a = 0.8f;
			GUI.color = guiColor;
			// The textless button with the tooltip "reinit" takes the click and resets the
			// bindings. The labelled button drawn later over the same area only shows the caption.
			if (GUI.Button(new Rect((float)backgroundMargin, wSize.y - backgroundMargin - labelSize.y, (float)200, labelSize.y), new GUIContent(string.Empty, "reinit")))
			{
				cInput.ResetInputs();
			}
			if (GUI.tooltip == "reinit")
			{
				GUI.color = new Color((float)0.8, (float)0.8, (float)1);
				guiColor = GUI.color;
				guiColor.a = 0.5f;
				GUI.color = guiColor;
			}
			GUI.DrawTexture(new Rect((float)backgroundMargin, wSize.y - backgroundMargin - labelSize.y, (float)200, labelSize.y), this.squares[9]);
			GUI.color = new Color((float)1, (float)1, (float)1);
			if (this.language == 1)
			{
				GUI.Button(new Rect((float)backgroundMargin, wSize.y - backgroundMargin - labelSize.y, (float)200, labelSize.y), "Touches par défaut");
			}
			else
			{
				GUI.Button(new Rect((float)backgroundMargin, wSize.y - backgroundMargin - labelSize.y, (float)200, labelSize.y), "Set back to default");
			}
			// Shows the entries of the current page: page 0 covers 0 to 12 and page 1 covers 13 to
			// 25. The loop stops early at cInput.length.
			k = this.controlsPage * linesPerPage;
			for (; k < (this.controlsPage + 1) * linesPerPage; k++)
			{
				if (k >= cInput.length)
				{
					break;
				}
				line = k - this.controlsPage * linesPerPage;
				// Column 1 rebinds the primary key and column 2 the alternate key. GetText(k, 0)
				// gives the action name for the label column.
				if (GUI.Button(new Rect(backgroundMargin * 2 + labelSize.x, backgroundMargin + labelSize.y * line, keySize.x, keySize.y), new GUIContent(string.Empty, k + "_0")))
				{
					cInput.ChangeKey(k, 1);
				}
				if (GUI.Button(new Rect(backgroundMargin * 3 + labelSize.x + keySize.x, backgroundMargin + labelSize.y * line, keySize.x, keySize.y), new GUIContent(string.Empty, k + "_1")))
				{
					cInput.ChangeKey(k, 2);
				}
				if (k % 2 == 0)
				{
					guiColor = GUI.color;
					guiColor.a = 0.4f;
					GUI.color = guiColor;
				}
				else
				{
					guiColor = GUI.color;
					guiColor.a = 0.55f;
					GUI.color = guiColor;
				}
				GUI.DrawTexture(new Rect((float)backgroundMargin, backgroundMargin + labelSize.y * line, labelSize.x, labelSize.y), this.squares[11]);
				if (k % 2 == 0)
				{
					guiColor = GUI.color;
					guiColor.a = 0.9f;
					GUI.color = guiColor;
				}
				else
				{
					guiColor = GUI.color;
					guiColor.a = 1f;
					GUI.color = guiColor;
				}
				if (GUI.tooltip == k + "_0")
				{
					GUI.color = new Color((float)0.8, (float)0.8, (float)1);
					guiColor = GUI.color;
					guiColor.a = 0.5f;
					GUI.color = guiColor;
				}
				GUI.DrawTexture(new Rect(backgroundMargin * 2 + labelSize.x, backgroundMargin + labelSize.y * line, keySize.x, keySize.y), this.squares[9]);
				GUI.color = new Color((float)1, (float)1, (float)1);
				if (line % 2 == 0)
				{
					guiColor = GUI.color;
					guiColor.a = 0.9f;
					GUI.color = guiColor;
				}
				else
				{
					guiColor = GUI.color;
					guiColor.a = 1f;
					GUI.color = guiColor;
				}
				if (GUI.tooltip == k + "_1")
				{
					GUI.color = new Color((float)0.8, (float)0.8, (float)1);
					guiColor = GUI.color;
					guiColor.a = 0.5f;
					GUI.color = guiColor;
				}
				GUI.DrawTexture(new Rect(backgroundMargin * 3 + labelSize.x + keySize.x, backgroundMargin + labelSize.y * line, keySize.x, keySize.y), this.squares[9]);
				GUI.color = new Color((float)1, (float)1, (float)1);
				GUI.skin.label.alignment = TextAnchor.MiddleLeft;
				GUI.Label(new Rect((float)(backgroundMargin + textMargin), backgroundMargin + labelSize.y * line, labelSize.x, labelSize.y), cInput.GetText(k, 0));
				GUI.skin.label.alignment = oldAlignment;
				keyTexts = new string[2] { cInput.GetText(k, 1), cInput.GetText(k, 2) };
				// An unbound slot reported as "None" is shown blank.
				if (keyTexts[0] == "None")
				{
					keyTexts[0] = string.Empty;
				}
				GUI.Label(new Rect(backgroundMargin * 2 + labelSize.x, backgroundMargin + labelSize.y * line, keySize.x, keySize.y), keyTexts[0]);
				if (keyTexts[1] == "None")
				{
					keyTexts[1] = string.Empty;
				}
				GUI.Label(new Rect(backgroundMargin * 3 + labelSize.x + keySize.x, backgroundMargin + labelSize.y * line, keySize.x, keySize.y), keyTexts[1]);
			}
			// English captions are at 0 and 1 and French at 2 and 3, so language*2 picks the set.
			pageTexts = new string[4] { "< Previous Page", "Next page >", "< Page précédente", "Page suivante >" };
			// There are two pages: page 1 offers only the previous button and page 0 only the next
			// one.
			if (this.controlsPage == 1)
			{
				if (GUI.Button(new Rect(backgroundMargin * 2 + labelSize.x, backgroundMargin + labelSize.y * linesPerPage, keySize.x, keySize.y), pageTexts[0 + this.language * 2]))
				{
					this.controlsPage = 0;
				}
			}
			else if (this.controlsPage == 0)
			{
				if (GUI.Button(new Rect(backgroundMargin * 3 + labelSize.x + keySize.x, backgroundMargin + labelSize.y * linesPerPage, keySize.x, keySize.y), pageTexts[1 + this.language * 2]))
				{
					this.controlsPage = 1;
				}
			}
		}
		else
		{
			oldSensitivities = new float[2] { this.mouseSensitivityX, this.mouseSensitivityY };
			// In the mouse tab, labels and values share the width: 300 - 40 + 8 = 268 px each.
			labelSize = new Vector2(wSize.x / 2 - backgroundMargin * 2 + 8, (float)lineHeight);
			k = 0;
			for (; k < 5; k++)
			{
				GUI.Label(new Rect((float)backgroundMargin, backgroundMargin + labelSize.y * k, labelSize.x, labelSize.y), new GUIContent(string.Empty, string.Empty + k));
				GUI.Label(new Rect(backgroundMargin * 2 + labelSize.x, backgroundMargin + labelSize.y * k, labelSize.x, keySize.y), new GUIContent(string.Empty, string.Empty + k));
				if (GUI.tooltip == string.Empty + k)
				{
					GUI.color = new Color((float)0.8, (float)0.8, (float)1);
				}
				if (k % 2 == 0)
				{
					guiColor = GUI.color;
					guiColor.a = 0.4f;
					GUI.color = guiColor;
				}
				else
				{
					guiColor = GUI.color;
					guiColor.a = 0.55f;
					GUI.color = guiColor;
				}
				if (GUI.tooltip == string.Empty + k)
				{
					guiColor = GUI.color;
					guiColor.a = 0.5f;
					GUI.color = guiColor;
				}
				GUI.DrawTexture(new Rect((float)backgroundMargin, backgroundMargin + labelSize.y * k, labelSize.x, labelSize.y), this.squares[11]);
				GUI.DrawTexture(new Rect(backgroundMargin * 2 + labelSize.x, backgroundMargin + labelSize.y * k, labelSize.x, keySize.y), this.squares[11]);
				GUI.color = new Color((float)1, (float)1, (float)1);
			}
			guiColor = GUI.color;
			guiColor.a = 0.8f;
			GUI.color = guiColor;
			// The reset restores both sensitivities to 5.2 and the hardware cursor. The
			// sensitivities are saved by the change check further down, and inversion and forced
			// display are left unchanged.
			if (GUI.Button(new Rect((float)backgroundMargin, controlsWindow.height - backgroundMargin - labelSize.y, (float)200, labelSize.y), new GUIContent(string.Empty, "reinit")))
			{
				this.mouseSensitivityX = 5.2f;
				this.mouseSensitivityY = 5.2f;
				this.softwareCursor = 0;
				PlayerPrefs.SetInt("ForceSoftwareCursor", 0);
			}
			if (GUI.tooltip == "reinit")
			{
				GUI.color = new Color((float)0.8, (float)0.8, (float)1);
				guiColor = GUI.color;
				guiColor.a = 0.5f;
				GUI.color = guiColor;
			}
			GUI.DrawTexture(new Rect((float)backgroundMargin, controlsWindow.height - backgroundMargin - labelSize.y, (float)200, labelSize.y), this.squares[9]);
			GUI.color = new Color((float)1, (float)1, (float)1);
			if (this.language == 1)
			{
				GUI.Button(new Rect((float)backgroundMargin, controlsWindow.height - backgroundMargin - labelSize.y, (float)200, labelSize.y), "Par défaut");
			}
			else
			{
				GUI.Button(new Rect((float)backgroundMargin, controlsWindow.height - backgroundMargin - labelSize.y, (float)200, labelSize.y), "Set back to default");
			}
			GUI.skin.label.alignment = TextAnchor.MiddleLeft;
			if (this.language == 1)
			{
				GUI.Label(new Rect((float)(backgroundMargin + textMargin), backgroundMargin + labelSize.y * 0, labelSize.x, labelSize.y), "Sensibilité verticale");
				GUI.Label(new Rect((float)(backgroundMargin + textMargin), backgroundMargin + labelSize.y * 1, labelSize.x, labelSize.y), "Sensibilité horizontale");
				GUI.Label(new Rect((float)(backgroundMargin + textMargin), backgroundMargin + labelSize.y * 2, labelSize.x, labelSize.y), "Inversion verticale");
				GUI.Label(new Rect((float)(backgroundMargin + textMargin), backgroundMargin + labelSize.y * 3, labelSize.x, labelSize.y), "Mode de curseur");
				GUI.Label(new Rect((float)(backgroundMargin + textMargin), backgroundMargin + labelSize.y * 4, labelSize.x, labelSize.y), new GUIContent("Forcer l'affichage du curseur", "ForcedTooltip"));
			}
			else
			{
				GUI.Label(new Rect((float)(backgroundMargin + textMargin), backgroundMargin + labelSize.y * 0, labelSize.x, labelSize.y), "Vertical sensitivity");
				GUI.Label(new Rect((float)(backgroundMargin + textMargin), backgroundMargin + labelSize.y * 1, labelSize.x, labelSize.y), "Horizontal sensitivity");
				GUI.Label(new Rect((float)(backgroundMargin + textMargin), backgroundMargin + labelSize.y * 2, labelSize.x, labelSize.y), "Vertical inversion");
				GUI.Label(new Rect((float)(backgroundMargin + textMargin), backgroundMargin + labelSize.y * 3, labelSize.x, labelSize.y), "Cursor mode");
				GUI.Label(new Rect((float)(backgroundMargin + textMargin), backgroundMargin + labelSize.y * 4, labelSize.x, labelSize.y), new GUIContent("Force cursor display", "ForcedTooltip"));
			}
			GUI.skin.label.alignment = oldAlignment;
			prefsChanged = false;
			// Switching the cursor mode saves it and calls ShowCursor(true), which sets the cursor
			// again with the new mode.
			if (this.softwareCursor == 1)
			{
				GUI.Label(new Rect(backgroundMargin * 2 + labelSize.x, backgroundMargin + labelSize.y * 3, labelSize.x, labelSize.y), "Software");
				if (GUI.Button(new Rect(backgroundMargin * 2 + labelSize.x, backgroundMargin + labelSize.y * 3, labelSize.y, labelSize.y), "<"))
				{
					this.softwareCursor = 0;
					PlayerPrefs.SetInt("ForceSoftwareCursor", this.softwareCursor);
					this.ShowCursor(true);
				}
			}
			else
			{
				GUI.Label(new Rect(backgroundMargin * 2 + labelSize.x, backgroundMargin + labelSize.y * 3, labelSize.x, labelSize.y), "Hardware");
				if (GUI.Button(new Rect(backgroundMargin * 2 + labelSize.x * 2 - labelSize.y, backgroundMargin + labelSize.y * 3, labelSize.y, labelSize.y), ">"))
				{
					this.softwareCursor = 1;
					PlayerPrefs.SetInt("ForceSoftwareCursor", this.softwareCursor);
					this.ShowCursor(true);
				}
			}
			if (this.forceCursorDisplay == 1)
			{
				GUI.Label(new Rect(backgroundMargin * 2 + labelSize.x, backgroundMargin + labelSize.y * 4, labelSize.x, labelSize.y), "Forced");
				if (GUI.Button(new Rect(backgroundMargin * 2 + labelSize.x, backgroundMargin + labelSize.y * 4, labelSize.y, labelSize.y), "<"))
				{
					this.forceCursorDisplay = 0;
					PlayerPrefs.SetInt("ForceCursorDisplay", this.forceCursorDisplay);
				}
			}
			else
			{
				GUI.Label(new Rect(backgroundMargin * 2 + labelSize.x, backgroundMargin + labelSize.y * 4, labelSize.x, labelSize.y), "Off");
				if (GUI.Button(new Rect(backgroundMargin * 2 + labelSize.x * 2 - labelSize.y, backgroundMargin + labelSize.y * 4, labelSize.y, labelSize.y), ">"))
				{
					this.forceCursorDisplay = 1;
					PlayerPrefs.SetInt("ForceCursorDisplay", this.forceCursorDisplay);
				}
			}
			// Inversion is stored as 1 for off and -1 for on, and each change marks the
			// preferences for a refresh.
			if (this.mouseInversion == 1)
			{
				if (this.language == 1)
				{
					GUI.Label(new Rect(backgroundMargin * 2 + labelSize.x, backgroundMargin + labelSize.y * 2, labelSize.x, labelSize.y), "Sans");
				}
				else
				{
					GUI.Label(new Rect(backgroundMargin * 2 + labelSize.x, backgroundMargin + labelSize.y * 2, labelSize.x, labelSize.y), "Off");
				}
				if (GUI.Button(new Rect(backgroundMargin * 2 + labelSize.x * 2 - labelSize.y, backgroundMargin + labelSize.y * 2, labelSize.y, labelSize.y), ">"))
				{
					this.mouseInversion = -1;
					PlayerPrefs.SetInt("MouseInversion", this.mouseInversion);
					prefsChanged = true;
				}
			}
			else if (this.mouseInversion == -1)
			{
				if (this.language == 1)
				{
					GUI.Label(new Rect(backgroundMargin * 2 + labelSize.x, backgroundMargin + labelSize.y * 2, labelSize.x, labelSize.y), "Avec");
				}
				else
				{
					GUI.Label(new Rect(backgroundMargin * 2 + labelSize.x, backgroundMargin + labelSize.y * 2, labelSize.x, labelSize.y), "On");
				}
				if (GUI.Button(new Rect(backgroundMargin * 2 + labelSize.x, backgroundMargin + labelSize.y * 2, labelSize.y, labelSize.y), "<"))
				{
					this.mouseInversion = 1;
					PlayerPrefs.SetInt("MouseInversion", this.mouseInversion);
					prefsChanged = true;
				}
			}
			sliderSize = new Vector2(labelSize.x - labelSize.y - 10, labelSize.y - 10);
			guiColor = GUI.color;
			guiColor.a = 0.5f;
			GUI.color = guiColor;
			k = 0;
			for (; k < 2; k++)
			{
				GUI.DrawTexture(new Rect(5 + backgroundMargin * 2 + labelSize.x, backgroundMargin + labelSize.y * (0 + k) + 5, sliderSize.x, sliderSize.y), this.squares[6]);
				for (tick = 0; tick < 9; tick++)
				{
					GUI.DrawTexture(new Rect(5 + backgroundMargin + labelSize.x + backgroundMargin + (tick + 1) * (sliderSize.x / 10), backgroundMargin + labelSize.y * (0 + k) + 5, (float)1, sliderSize.y), this.squares[7]);
				}
			}
			guiColor = GUI.color;
			guiColor.a = 1f;
			GUI.color = guiColor;
			GUI.DrawTexture(new Rect(5 + backgroundMargin * 2 + labelSize.x, backgroundMargin + labelSize.y * 0 + 5, sliderSize.x / 10 * this.mouseSensitivityX, sliderSize.y), this.squares[6]);
			GUI.Label(new Rect(7 + backgroundMargin + labelSize.x + backgroundMargin + sliderSize.x, backgroundMargin + labelSize.y * 0, keySize.y, labelSize.y), string.Empty + this.mouseSensitivityX);
			this.mouseSensitivityX = GUI.HorizontalSlider(new Rect(5 + backgroundMargin * 2 + labelSize.x, backgroundMargin + labelSize.y * 0, sliderSize.x, labelSize.y), this.mouseSensitivityX, 1f, 10f);
			GUI.DrawTexture(new Rect(5 + backgroundMargin * 2 + labelSize.x, backgroundMargin + labelSize.y * 1 + 5, sliderSize.x / 10 * this.mouseSensitivityY, sliderSize.y), this.squares[6]);
			GUI.Label(new Rect(7 + backgroundMargin + labelSize.x + backgroundMargin + sliderSize.x, backgroundMargin + labelSize.y * 1, keySize.y, labelSize.y), string.Empty + this.mouseSensitivityY);
			this.mouseSensitivityY = GUI.HorizontalSlider(new Rect(5 + backgroundMargin * 2 + labelSize.x, backgroundMargin + labelSize.y * 1, sliderSize.x, labelSize.y), this.mouseSensitivityY, 1f, 10f);
			// Rounds to one decimal place: 5.26 becomes 52.6, then 53, then 5.3. The comparison
			// below runs after rounding, so a drag that rounds back to the old value writes
			// nothing.
			this.mouseSensitivityX = Mathf.Round(this.mouseSensitivityX * 10f) / 10f;
			this.mouseSensitivityY = Mathf.Round(this.mouseSensitivityY * 10f) / 10f;
			if (this.mouseSensitivityX != oldSensitivities[0])
			{
				PlayerPrefs.SetFloat("MouseSensitivityX", this.mouseSensitivityX);
				prefsChanged = true;
			}
			if (this.mouseSensitivityY != oldSensitivities[1])
			{
				PlayerPrefs.SetFloat("MouseSensitivityY", this.mouseSensitivityY);
				prefsChanged = true;
			}
			// Only in game are this object and the player told to reload, and only when something
			// changed on this frame.
			if (this.inGame)
			{
				if (prefsChanged)
				{
					this.gameObject.SendMessage("RefreshPlayerPrefs", SendMessageOptions.DontRequireReceiver);
					GameObject.FindGameObjectWithTag("Player").SendMessage("RefreshPlayerPrefs", SendMessageOptions.DontRequireReceiver);
				}
			}
		}
		GUI.EndGroup();
		GUI.skin.label.alignment = oldAlignment;
		GUI.skin = this.skinMenu;
		// The help box is drawn after the window group closes so Tooltip places it in screen
		// coordinates near the mouse.
		if (GUI.tooltip == "ForcedTooltip")
		{
			this.Tooltip("Aide", "Help", "Règle certains soucis de souris où le curseur ne s'affiche pas dans l'inventaire, les dialogues et le menu en jeu", "Fix some issue where the cursor would not be displayed in the inventory screen, dialogs and in-game menu", 50, new Vector2((float)300, (float)80));
		}
	}

	public virtual void LanguageChanged()
	{
		// Saves the new language, broadcasts OnLanguageChanged to every GameObject (receivers are
		// optional), then reloads this menu's captions.
		PlayerPrefs.SetInt("Language", this.language);
		GameObject[] games = (GameObject[])UnityEngine.Object.FindObjectsOfType(typeof(GameObject));
		for (int g = 0; g < games.Length; g++)
		{
			games[g].gameObject.BroadcastMessage("OnLanguageChanged", SendMessageOptions.DontRequireReceiver);
		}
		this.GetLanguage();
	}

	public virtual int ChangeIntAsBoolean(int intR)
	{
		// 0 becomes 1 and any other value becomes 0, so 5 also becomes 0.
		return intR != 0 ? 0 : 1;
	}

	public virtual void GetProfiles()
	{
		// Rebuilds the list from the disk each time. Directory.GetDirectories returns paths that
		// start with "Saves/", which is removed to leave the bare folder name. Folders whose names
		// contain '%' are skipped. The order is whatever the file system returns.
		int i = default;
		this.profiles = new UnityScript.Lang.Array();
		string[] directories = Directory.GetDirectories("Saves/");
		for (; i < directories.Length; i++)
		{
			directories[i] = directories[i].Replace("Saves/", string.Empty);
			if (!directories[i].Contains("%"))
			{
				this.profiles.Push(directories[i]);
			}
		}
	}

	public virtual void DeleteProfile(string nameProfile)
	{
		// Calls DeleteSave on the SaveLoad component by name through a runtime call, then rescans.
		// Deleting the profile currently in playerName also removes the Continue option.
		UnityRuntimeServices.Invoke(this.GetComponent("SaveLoad"), "DeleteSave", new object[1] { nameProfile }, typeof(MonoBehaviour));
		if (nameProfile == this.playerName)
		{
			this.canContinue = false;
		}
		this.GetProfiles();
	}

	public virtual void AddProfile(string nameProfile)
	{
		// DeleteProfile removes any old save with this name and rescans the disk. The name is then
		// appended, so the in-memory list holds it until the next rescan.
		this.DeleteProfile(nameProfile);
		this.profiles.Add(nameProfile);
	}

	public virtual bool HasProfile(string nameProfile)
	{
		// Rescans Saves/ first, then looks for an exact, case-sensitive match.
		this.GetProfiles();
		IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(this.profiles);
		while (enumerator.MoveNext())
		{
			if (nameProfile == (string)enumerator.Current)
			{
				return true;
			}
		}
		return false;
	}

	public virtual void StartGenerique()
	{
		// Starting the credits closes the settings panel, loads the text for the current language,
		// and rewinds the scroll and its timer.
		this.optionsPannel = false;
		this.GetGeneriqueText();
		this.generique = true;
		this.posGenerique = 0;
		this.Timers.Reset("Credits");
	}

	public virtual void Generique()
	{
		// One pixel per 0.03 s "Credits" tick, about 33 px per second.
		float speed = 0.03f;
		if (this.Timers.AutomaticCooldown("Credits", speed))
		{
			this.posGenerique++;
		}
	}

	public virtual void GeneriqueGUI(int posGeneriqueBoxX)
	{
		// The credits start 423 px from the left, 23 px past the column edge passed in. The
		// label's top is at height - posGenerique + 100, so the text starts 100 px below the
		// screen and rises. The 5000 px label height limits how much text can show.
		int h = Screen.height;
		GUI.skin = this.generiqueSkin;
		posGeneriqueBoxX += 23;
		float w = Screen.width - posGeneriqueBoxX;
		GUI.BeginGroup(new Rect((float)posGeneriqueBoxX, (float)0, w, (float)h));
		if (string.IsNullOrEmpty(this.creditsTxt))
		{
			this.GetGeneriqueText();
		}
		GUI.Label(new Rect((float)30, (float)(Screen.height - this.posGenerique + 100), w - 60, (float)5000), this.creditsTxt);
		GUI.EndGroup();
	}

	public virtual void GetGeneriqueText()
	{
		// The language is read again from PlayerPrefs, then the TextAsset "credits-en" or
		// "credits-fr" is loaded from Resources.
		this.language = PlayerPrefs.GetInt("Language", 0);
		string nL = "en";
		if (this.language == 1)
		{
			nL = "fr";
		}
		string path = "credits-" + nL;
		TextAsset txtA = (TextAsset)Resources.Load(path);
		this.creditsTxt = txtA.text;
	}

	/// <summary>
	/// Grid position and achievement index are the same.
	/// </summary>
	public virtual int GetAchievementId(int position) => position;
	public virtual void SyncAchievementsWithSteam()
	{
		// Only pulls from Steamworks: an achievement reported as achieved under "hf" plus its
		// index is marked complete and saved locally. Local progress is never lowered here.
		if (!RuntimeServices.ToBool(this.steamManager) || !RuntimeServices.ToBool(UnityRuntimeServices.GetProperty(this.steamManager, "Initialized")))
		{
			return;
		}
		for (int i = 0; i < this.achievements.length; ++i)
		{
			MainMenu.Achievement achievement = (MainMenu.Achievement)this.achievements[i];
			bool achieved = default;
			Steamworks.SteamUserStats.GetAchievement("hf" + i, out achieved);
			if (achieved)
			{
				achievement.progress.x = achievement.progress.y;
				PlayerPrefs.SetInt("HF" + i, (int)achievement.progress.x);
			}
		}
	}

	public virtual void AchievementsUI()
	{
		// Achievement grid: 64 px squares with 10 px gaps, five per row. The window is 74*5 + 10 =
		// 380 px wide and 74*(count/5) + 10 px tall, which is 158 for ten entries. Because the row
		// counter only advances after index 4, the layout covers ten entries: 0 to 4 in the first
		// row and 5 to 9 in the second.
		GUI.skin = this.skinMenu;
		if (this.achievements == null)
		{
			this.SetAchievements();
		}
		int count = this.achievements.length;
		GUISkin oldSkin = GUI.skin;
		int sWidth = 400;
		int margin = 10;
		int sqSize = 64;
		// The hover box has a 26 px title band and a 38 px body (64 px together) and is 310 px
		// wide.
		int stupidMarginBordel = sqSize / 2 - 6;
		int stepsMarginBordel = sqSize / 2 + 6;
		Vector2 mMY = new Vector2((float)310, (float)(stupidMarginBordel + stepsMarginBordel));
		Vector2 subwindowSize = new Vector2((float)((sqSize + margin) * 5 + margin), (float)((sqSize + margin) * (this.achievements.length / 5) + margin));
		Rect subWindow = new Rect(sWidth + (Screen.width - sWidth) / 2 - subwindowSize.x / 2 + 25, Screen.height / 2 - subwindowSize.y / 2, subwindowSize.x, subwindowSize.y);
		int h = 45;
		GUI.DrawTexture(new Rect(subWindow.x - 203, subWindow.y - 256, (float)512, (float)512), this.achievementTexture);
		GUI.DrawTexture(new Rect(subWindow.x - 5, subWindow.y - 5 - h - 5, subWindow.width + 10, subWindow.height + h + 15), this.squares[6]);
		GUI.DrawTexture(new Rect(subWindow.x, subWindow.y - h - 5, subWindow.width, (float)h), this.squares[4]);
		UnityRuntimeServices.Invoke(typeof(GUI), "Label", new object[2] { new Rect(subWindow.x, subWindow.y - h - 5, subWindow.width, (float)h), this.sHF }, typeof(MonoBehaviour));
		GUI.BeginGroup(subWindow);
		GUI.DrawTexture(new Rect((float)0, (float)0, subWindow.width, subWindow.height), this.squares[3]);
		int lineBeginning;
		lineBeginning = (int)default;
		int i;
		Rect caseRect;
		int achievementId;
		int hoveredId;
		int border;
		Vector2 mPos;
		MainMenu.Achievement achievement;
		Color guiColor;
		for (i = 0; i < count; i++)
		{
			caseRect = new Rect((float)(margin + (margin + sqSize) * (i - lineBeginning * 5)), margin + (mMY.y + margin) * lineBeginning, (float)sqSize, (float)sqSize);
			achievementId = this.GetAchievementId(i);
			achievement = (MainMenu.Achievement)this.achievements[achievementId];
			// In the editor, clicking a square advances its progress by one step, or locks it
			// again once it is complete.
			if (this.isEditor && GUI.Button(caseRect, string.Empty))
			{
				if (achievement.progress.x != achievement.progress.y)
				{
					this.ProgressHF(achievementId);
				}
				else
				{
					this.LockHF(achievementId);
				}
			}
			// A complete achievement gets the unlocked frame. Otherwise the locked frame is drawn
			// and the icon that follows is dimmed to 0.5.
			if (achievement.progress.x == achievement.progress.y)
			{
				GUI.DrawTexture(caseRect, this.hfCaseTextures[1]);
			}
			else
			{
				GUI.DrawTexture(caseRect, this.hfCaseTextures[0]);
				guiColor = GUI.color;
				guiColor.a = 0.5f;
				GUI.color = guiColor;
			}
			// An empty label with the tooltip "hf" plus the index is the only hover signal. The
			// tooltip is read after the group closes.
			GUI.Label(caseRect, new GUIContent(string.Empty, "hf" + achievementId));
			GUI.DrawTexture(caseRect, achievement.texture);
			guiColor = GUI.color;
			guiColor.a = 1f;
			GUI.color = guiColor;
			if (i == 4)
			{
				lineBeginning++;
			}
		}
		GUI.EndGroup();
		if (GUI.tooltip.Contains("hf"))
		{
			// The hovered index is parsed back from the tooltip, so "hf7" gives 7. The box is
			// placed 20 px right of the mouse and pushed left if it would go past the right edge
			// of the screen.
			hoveredId = UnityBuiltins.parseInt(GUI.tooltip.Replace("hf", string.Empty));
			border = 3;
			mPos = new Vector2(Input.mousePosition.x + 20, Screen.height - Input.mousePosition.y);
			if (mPos.x + mMY.x + border > Screen.width)
			{
				mPos.x = Screen.width - mMY.x - border;
			}
			achievement = (MainMenu.Achievement)this.achievements[hoveredId];
			GUI.DrawTexture(new Rect(mPos.x - border, mPos.y - border, mMY.x + border * 2, mMY.y + border * 2), this.squares[6]);
			GUI.DrawTexture(new Rect(mPos.x, mPos.y, mMY.x, (float)stupidMarginBordel), this.squares[15]);
			GUI.DrawTexture(new Rect(mPos.x, mPos.y + stupidMarginBordel, mMY.x, (float)stepsMarginBordel), this.squares[14]);
			// Multi-step achievements that are not yet complete get a 3 px bar of 310/target*count
			// px. For example 3 of 7 gives about 133 px.
			if (achievement.progress.y > 1 && achievement.progress.y != achievement.progress.x)
			{
				GUI.DrawTexture(new Rect(mPos.x, mPos.y + stupidMarginBordel, mMY.x / achievement.progress.y * achievement.progress.x, (float)3), this.squares[13]);
			}
			GUI.Label(new Rect(mPos.x, mPos.y, mMY.x, (float)stupidMarginBordel), achievement.names[this.language]);
			GUI.Label(new Rect(mPos.x, mPos.y + stupidMarginBordel, mMY.x, (float)stepsMarginBordel), achievement.descriptions[this.language]);
		}
		GUI.skin = oldSkin;
	}

	public virtual void LockHF(int id)
	{
		// Editor-only: resets the stored and in-memory progress to 0. Steamworks is not touched.
		if (!this.isEditor)
		{
			return;
		}
		MonoBehaviour.print("LockingHF, should only be used for debug purposes");
		PlayerPrefs.SetInt("HF" + id, 0);
		((MainMenu.Achievement)this.achievements[id]).progress.x = 0;
	}

	private void UnlockHF(int id)
	{
		bool achieved;
		// Marks the achievement complete in memory, reports it to Steamworks when the manager is
		// initialized, shows the pop-up and plays the sound on the Son component. ProgressHF
		// writes the PlayerPrefs value after this returns.
		if (this.demo)
		{
			return;
		}
		if (this.achievements == null)
		{
			this.SetAchievements();
		}
		MainMenu.Achievement achievement = (MainMenu.Achievement)this.achievements[id];
		achievement.progress.x = achievement.progress.y;
		if (RuntimeServices.ToBool(this.steamManager) && RuntimeServices.ToBool(UnityRuntimeServices.GetProperty(this.steamManager, "Initialized")))
		{
			achieved = default;
			Steamworks.SteamUserStats.GetAchievement("hf" + id, out achieved);
			Steamworks.SteamUserStats.SetAchievement("hf" + id);
			Steamworks.SteamUserStats.StoreStats();
		}
		else
		{
			if (this.isEditor)
			{
				MonoBehaviour.print("Achievement " + id + " couldn't be unlocked because the Steam API isn't init");
			}
		}
		this.DisplayAchievement(id);
		((Son)this.GetComponent(typeof(Son))).Play();
	}

	public virtual void ProgressHF(int id)
	{
		// Adds one step while below the target and unlocks on reaching it. For example, Card
		// Collector at 6 of 7 becomes 7 and unlocks. The new count is saved under "HF" plus the
		// index and the pop-up is shown. A finished achievement is left alone.
		if (this.demo)
		{
			return;
		}
		if (this.achievements == null)
		{
			this.SetAchievements();
		}
		MainMenu.Achievement achievement = (MainMenu.Achievement)this.achievements[id];
		if (achievement.progress.x < achievement.progress.y)
		{
			achievement.progress.x = achievement.progress.x + 1;
			if (achievement.progress.x == achievement.progress.y)
			{
				this.UnlockHF(id);
			}
			else if (achievement.progress.x > achievement.progress.y)
			{
				MonoBehaviour.print("Shouldn't happen !");
				achievement.progress.x = 0;
			}
			PlayerPrefs.SetInt("HF" + id, (int)achievement.progress.x);
			this.DisplayAchievement(id);
		}
	}

	public virtual void ProgressHF(int id, int step)
	{
		// Counts each numbered step once across sessions by setting the key "HF{id}_Step_{step}"
		// to 1 before advancing. Repeating the same step does nothing.
		if (this.demo)
		{
			return;
		}
		if (PlayerPrefs.GetInt("HF" + id + "_Step_" + step, 0) == 0)
		{
			PlayerPrefs.SetInt("HF" + id + "_Step_" + step, 1);
			this.ProgressHF(id);
		}
	}

	public virtual void DisplayAchievement(int id)
	{
		// Restarts the 7 s display time. A new index also restarts the slide and the opacity,
		// while the same index only stays on screen longer.
		if (this.demo)
		{
			return;
		}
		this.Timers.Reset("HFDisplays");
		if (this.displayedHF != id)
		{
			this.displayedHF = id;
			this.alphaHF = (float)1;
			this.displayedHFPosY = (float)0;
		}
	}

	public virtual void DisplayHF(int id)
	{
		// Pop-up layout: a 64 px icon, a 10 px gap and a 310x60 box, centred together. Their left
		// edge is at width/2 - 192, which is 768 at 1920 px. The pop-up rises 120 px from height -
		// 100 and fades with alphaHF.
		if (this.demo)
		{
			return;
		}
		Vector2 truePositionX;
		truePositionX = new Vector2((float)310, (float)60);
		Color guiColor = GUI.color;
		guiColor.a = this.alphaHF;
		GUI.color = guiColor;
		MainMenu.Achievement achievement = (MainMenu.Achievement)this.achievements[id];
		if (achievement.progress.x == achievement.progress.y)
		{
			GUI.DrawTexture(new Rect(Screen.width / 2 - (truePositionX.x + 64 + 10) / 2, Screen.height - truePositionX.y - 40 - this.displayedHFPosY, (float)64, (float)64), this.hfCaseTextures[1]);
		}
		else
		{
			GUI.DrawTexture(new Rect(Screen.width / 2 - (truePositionX.x + 64 + 10) / 2, Screen.height - truePositionX.y - 40 - this.displayedHFPosY, (float)64, (float)64), this.hfCaseTextures[0]);
		}
		Rect caseRect = new Rect(Screen.width / 2 - (truePositionX.x + 64 + 10) / 2, Screen.height - truePositionX.y - 40 - this.displayedHFPosY, (float)64, (float)64);
		GUI.DrawTexture(caseRect, achievement.texture);
		// Passes names[1] and descriptions[1] as the French texts and index 0 as the English ones,
		// matching the Achievement arrays. "Fixe" makes Tooltip use the fixed position right of
		// the icon.
		this.Tooltip(achievement.names[1], achievement.names[0], achievement.descriptions[1], achievement.descriptions[0], 40, new Vector2(truePositionX.x, truePositionX.y), "Fixe", new Vector2(Screen.width / 2 - (truePositionX.x + 64 + 10) / 2 + 64 + 10, Screen.height - truePositionX.y - 40 - this.displayedHFPosY), this.squaresBlueHF);
		if (achievement.progress.y > 1 && achievement.progress.y != achievement.progress.x)
		{
			GUI.DrawTexture(new Rect(Screen.width / 2 - (truePositionX.x + 64 + 10) / 2 + 64 + 10, Screen.height - truePositionX.y - this.displayedHFPosY, truePositionX.x / achievement.progress.y * achievement.progress.x, (float)3), this.squares[13]);
		}
		guiColor = GUI.color;
		guiColor.a = 1f;
		GUI.color = guiColor;
	}

	public virtual void SetAchievements()
	{
		// The list position of each entry is also its Steam id ("hf" + i), its PlayerPrefs key
		// ("HF" + i) and its texture name in Resources ("hf" + i), so entries must not be
		// reordered or removed. Progress is loaded after all ten are created, then synced with
		// Steamworks.
		this.achievements = new UnityScript.Lang.Array();
		this.achievements.push(new MainMenu.Achievement("Card Collector", "Get the 7 collectible cards", "Ma collection de cartes", "Trouver les 7 cartes de collection", 7, false));
		this.achievements.push(new MainMenu.Achievement("Bookworm", "READ ALL THE SPECIAL BOOKS! (°□°)╯", "Rat de bibliothèque", "LIRE TOUS LES LIVRES SPECIAUX ! (°□°)╯", 7, false));
		this.achievements.push(new MainMenu.Achievement("Pirate's life's not for me", "Ruin someone's day", "A plat de couture", "Ruiner la journée de quelqu'un", 1, false));
		this.achievements.push(new MainMenu.Achievement("KA-BOOM", "Kill 4 monsters with a single explosive", "BOOM !", "Tuer 4 monstres avec un seul explosif", 4, true));
		this.achievements.push(new MainMenu.Achievement("*SHTOIIIING*", "Shoot a monster from a very far distance with an arrow", "*SHTOIIIING*", "Tirer sur un ennemi très éloigné avec une flèche", 1, false));
		this.achievements.push(new MainMenu.Achievement("Tomb Raiding", "Kill Sir Jocaste", "Mise à sacre", "Tuer Sir Jocaste", 1, false));
		this.achievements.push(new MainMenu.Achievement("Myrne's Gifted", "Prove your skills as a magic user", "Don du Myrne", "Prouver sa capacité à utiliser de la magie", 1, false));
		this.achievements.push(new MainMenu.Achievement("So strong", "Prove your strength", "C'est une distraction", "Prouvez votre force", 1, false));
		this.achievements.push(new MainMenu.Achievement("Arena Survivor", "Survive in the arena", "Survivant de l'arène", "Terminez l'arène", 1, false));
		this.achievements.push(new MainMenu.Achievement("Arena Champion", "Beat the arena in less than two minutes", "Champion de l'arène", "Terminez l'arène en moins de deux minutes", 1, false));
		for (int i = 0; i < this.achievements.length; i++)
		{
			MainMenu.Achievement achievement = (MainMenu.Achievement)this.achievements[i];
			achievement.SetTexture(Resources.Load("hf" + i) as Texture2D);
			achievement.progress.x = PlayerPrefs.GetInt("HF" + i, 0);
		}
		this.SyncAchievementsWithSteam();
	}
}
