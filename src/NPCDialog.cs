/*
 * Shows an NPC's dialogue box with a typewriter text reveal and a clickable or keyboard-driven
 * list of replies. Start caches components and waits half a second before Init links to the player
 * and the menu. Display(true) pauses time and asks the attached dialogue object for its text,
 * which arrives through GetText and GetChoices. DefileTexte reveals the text frame by frame, and
 * OnGUI draws the name, text and choices each frame. Replies go back through the dialogue object's
 * "GetReply" method, whether the player clicks a choice or presses Enter.
 */
using UnityEngine;
using System.Collections;
using Boo.Lang.Runtime;

[System.Serializable]
public partial class NPCDialog : MonoBehaviour 
{
	private int			language;
	private Stats		sStats;
	private NPC			sNPC;
	private Deplacement		sDeplacement;
	private MainMenu		sMainMenu;
	private OnScreenMessage		OSMessage;
	private GameObject		player;
	private AudioPlayer		sAudioPlayerOfPlayer;
	
	//Public variables
	public bool			displayed;
	/// <summary>
	/// Index into localChoices of the highlighted reply, or -1 when none is highlighted.
	/// </summary>
	private int			choiceSelected		=-1;
	
	/// <summary>
	/// Kept as a boolean mirror of StaticVariables.inMenu: Update flips it whenever the two differ,
	/// and OnGUI draws nothing while it is true.
	/// </summary>
	private object		inMenu;
	private bool		textDisplayed;
	
	public int			blocDisplayed;
	
	public bool		lookAtPlayer		=true;
	public bool		stopNeedingAttention	=true;
	[HideInInspector]
	public bool		immobile;
	private Quaternion	previousRot;
	public ColorDialog	colorDialog		=ColorDialog.Blue;
	
	public AudioClip[]	sound;
	
	public int			boxSizeX		=680;
	private int			boxPosX; //The position of the text-container
	
	//Display settings
	public	GUISkin			skin;
	
	private int			sizeTextLineY		=55;
	private int			choicesBoxSizeX		=600;
	private int			posBaseNom; 	//The Position where is displayed the name of the Person in the Dialog
	
	//Associated dialog to an NPC
	public object			sDialogue;
	
	public	string[]		namesIfNoStats;
	[HideInInspector]
	public	string			nameOf;	//Name of the NPC who is talking
	[HideInInspector]
	public bool				namePositionDroite;
	/// <summary>
	/// Partly revealed lines drawn by OnGUI. After the reveal finishes it becomes the very same
	/// array as localTextFull.
	/// </summary>
	private UnityScript.Lang.Array	localText;
	private UnityScript.Lang.Array	localTextFull;
	private UnityScript.Lang.Array	localChoices;
	/// <summary>
	/// Runs parallel to localChoices; a true entry marks a choice that ends the dialogue. It may be
	/// empty, in which case no choice is marked.
	/// </summary>
	private UnityScript.Lang.Array	endingDialog;
	
	/// <summary>
	/// Holds six textures per ColorDialog value, indexed colorDialog*6 plus an offset: 0/1 are
	/// alternating choice rows, 2 is the name fill, 3/4 are alternating text rows and 5 is the
	/// frame.
	/// </summary>
	public	Texture2D[] 	squares;
	public	Texture2D		iconEndDialog;
	
	/// <summary>
	/// Count of choices that are not the " " placeholder; it sizes the choice box and its rows.
	/// </summary>
	private int	nombreChoixAffiches;
	
	/// <summary>
	/// Set only when DefileTexte completes. Until then, choices are neither drawn nor confirmable
	/// with Enter.
	/// </summary>
	private bool defilementTermine;
	
	public int posDialogueWhenNeedingAttention=-1;
	
	[Tooltip("Bold, Girl, Dark, World, Old, \"\", none")]
	public string	voice=string.Empty;
	
	public bool		stopTime	= true;
	
	
	//Display
	public IEnumerator Start()
	{
		if (!iconEndDialog) print(name+" n'a pas d'icone de fin de dialogue (le petit vis sur une optino mettant fin au dialogue)");
		// Attached clips replace the per-character speech sound: "none" suppresses it in
		// DefileTexte, which plays one random clip instead.
		if (sound.Length>0) voice="none";
		
		sStats	=(Stats)GetComponent(typeof(Stats));
		sNPC	=(NPC)GetComponent(typeof(NPC));
		GetName();
		// An NPC with zero allowed distance from its start position is treated as immobile, so
		// Update turns it back to its stored rotation after a dialogue.
		if (GetComponent(typeof(NPC)) && ((NPC)GetComponent(typeof(NPC))).eloignementMaxPosDepart==0) immobile=true;
		
		//At the time all the NPCs are fully initialised, let a short delay for NPCs/player colliding
		yield return new WaitForSeconds(0.5f);
		Init();
	}
	
	/// <summary>
	/// Display calls this too when sMainMenu is still unset, so a dialogue opened before Start's
	/// delay ends still finds its references.
	/// </summary>
	public virtual void Init()
	{
		//Find and connect objects or scripts
		player	=GameObject.FindGameObjectWithTag("Player");
		sAudioPlayerOfPlayer	=(AudioPlayer)player.GetComponent(typeof(AudioPlayer));
		sDeplacement	=(Deplacement)player.GetComponent(typeof(Deplacement));
		sMainMenu		=(MainMenu)GameObject.Find("MainMenu").GetComponent(typeof(MainMenu));
		OSMessage		=(OnScreenMessage)player.GetComponent(typeof(OnScreenMessage));

		//Variables initialiasation
		boxPosX	=Screen.width/2 - boxSizeX/2-40;
		// With a 1920-pixel screen and boxSizeX 680, boxPosX is 960-340-40=580 and the name starts
		// at 610.
		posBaseNom	=boxPosX +30;
	}
	
	public virtual void Update()
	{
		//Actions avec game
		if (!player && displayed) return;
		
		//Rotations vers player
		if (lookAtPlayer)
		{
			Quaternion	newRot	=default(Quaternion);
			
			// The player's position is flattened to the NPC's height, so the NPC only turns around
			// the vertical axis.
			if (displayed) newRot	=Quaternion.LookRotation(new Vector3(player.transform.position.x, transform.position.y, player.transform.position.z) - transform.position);
			else if (immobile) newRot=previousRot;
			
			transform.rotation		=Quaternion.Slerp(transform.rotation, newRot, 0.1f);
		}
		
		// Gestion du dialogue
		if (displayed)
		{
			// Toggling works because the mirror is compared by value and only two states exist.
			if (!Equals(StaticVariables.inMenu, inMenu)) inMenu=!RuntimeServices.ToBool(inMenu);
			//Ajustement de certaines variables
			boxPosX		=Screen.width/2 - boxSizeX/2-40;
			posBaseNom	=boxPosX +30;
			
			//Contrôle du dialogue au clavier
			if (choiceSelected>0 && Input.GetKeyDown(KeyCode.UpArrow)) MoveUpOrDown(true);
			else if (Input.GetKeyDown(KeyCode.DownArrow)) 		MoveUpOrDown(false);
			else if (choiceSelected!=-1 && defilementTermine) if (Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter))
			{
				UnityScript.Lang.UnityRuntimeServices.Invoke(sDialogue, "GetReply", new object[]{choiceSelected}, typeof(MonoBehaviour));
				MoveUpOrDown(false);
				PlayerPrefs.SetInt("NavigateDialogsWithKeyboard", 1);
			}
		}
	}
	
	/// <summary>
	/// Choices equal to " " are hidden placeholders and get skipped. Up scans backward to the
	/// nearest visible entry and leaves the selection alone if there is none. Down starts at 0 when
	/// nothing is selected, stopping there if entry 0 is visible, and otherwise scans forward. For
	/// ["A"," ","C"] with 0 selected, down skips index 1 and selects 2.
	/// </summary>
	public virtual void MoveUpOrDown(bool up)
	{
		bool	wasModified	=false;
		
		if (up)
		{
			for (int i=choiceSelected-1; i>=0 && !wasModified; i--) if (!Equals(localChoices[i], " "))
			{
				choiceSelected=i;
				wasModified=true;
			}
		}
		else
		{
			if (choiceSelected==-1 && localChoices.length>0)
			{
				choiceSelected=0;
				if (!Equals(localChoices[0], " ")) wasModified=true;
			}
			
			for (int i=choiceSelected+1; i<localChoices.length && !wasModified; i++) if (!Equals(localChoices[i], " "))
			{
				choiceSelected=i;
				wasModified=true;
			}
		}
	}
	
	public virtual void AttackPlayer()
	{
		((NPC)GetComponent(typeof(NPC))).hatePlayer=true;
		((NPC)GetComponent(typeof(NPC))).AddToAggro(GameObject.FindWithTag("Player").transform);
	}
	
	/// <summary>
	/// Opening resets the highlight, pauses time if stopTime is set and reloads the text in the
	/// current language. Closing only restores timeScale to 1. Both paths update the cursor, the
	/// display flags and the global dialogue state.
	/// </summary>
	public virtual void Display(bool state)
	{
		if (!sMainMenu) Init();
		
		if (state)
		{
			//On réinitialise le choix sélectionné
			choiceSelected	=-1;
			//Stop
			if (sNPC && stopNeedingAttention) sNPC.NeedAttention(false);
			//StopProjections
			if (lookAtPlayer) previousRot =transform.rotation;
			//StopTime
			if (stopTime) Time.timeScale=0;
			//Stop projections
			OSMessage.HideAllTips();
			
			//***** RELOAD DEPENDING ON THE LANGUAGE *****
			UnityScript.Lang.UnityRuntimeServices.Invoke(sDialogue, "GetText", new object[0], typeof(MonoBehaviour));
			
			if (colorDialog==ColorDialog.Pink) skin.button.hover.textColor=new Color32(88, 31, 31, 255);
			else if (colorDialog==ColorDialog.Blue) skin.button.hover.textColor=new Color32(26, 21, 64, 255);
			else skin.button.hover.textColor=new Color32(54,39,23,255);
			
			// The preference defaults to 1, so a reply is preselected unless the last choice was
			// made with the mouse.
			if (PlayerPrefs.GetInt("NavigateDialogsWithKeyboard", 1)==1) MoveUpOrDown(false);
		}
		else Time.timeScale=1;
		
		sMainMenu.ShowCursor(state);
		if (PlayerPrefs.GetInt("ForceCursorDisplay", 0)==1) sMainMenu.cursorIsDisplayed=state;
		
		displayed=state;
		textDisplayed	=state;
		
		StaticVariables.SetInDialogue(state);
	}
	
	public virtual void GetName()
	{
		// The language setting is used directly as an array index, so enemyName or namesIfNoStats
		// needs an entry for each language number.
		int		i=PlayerPrefs.GetInt("Language", 0);
		if (sStats) nameOf=sStats.enemyName[i];
		else nameOf=namesIfNoStats[i];
	}
	
	public virtual void GetText(UnityScript.Lang.Array textFr, UnityScript.Lang.Array textEn)
	{
		defilementTermine=false;
		
		int	numLangue=PlayerPrefs.GetInt("Language", 0);
		// Language 1 picks French; every other value falls back to English.
		if (numLangue==1) localTextFull	=textFr;
		else localTextFull	=textEn;
		
		//Add the com, fill the array
		for (int i=0; i<localTextFull.length; i++) localTextFull[i]=TreatText((string)localTextFull[i]);
		
		//Defilement
		StartCoroutine(DefileTexte());
	}
	
	/// <summary>
	/// Reveals each line one character per step while skipping everything between '&lt;' and
	/// '&gt;', so partial rich-text tags never show. After each line it stores the full line with
	/// its markup. It waits one frame only when j%(vitesse+1)==0: speed 0 waits on every character
	/// and speed 2 on every third. Holding Jump skips all waits.
	/// </summary>
	public virtual IEnumerator DefileTexte()
	{
		localText = new UnityScript.Lang.Array();
		// Pre-sizing the array makes OnGUI draw the box at its final height from the first frame.
		localText.length=localTextFull.length;
		
		int	vitesse=PlayerPrefs.GetInt("VitesseDialogue", 0);
		
		if (sound.Length>0) sAudioPlayerOfPlayer.PlaySound(sound[Random.Range(0,sound.Length)]);
		
		bool	skip	=false;
		
		for (int i=0; i<localTextFull.length; i++)
		{
			localText[i]	=string.Empty;
			
			for (int j =0; j<((string)localTextFull[i]).Length; j++)
			{
				string newChar=((string)localTextFull[i])[j]+""; //le "" convertit en string
				if (newChar=="<") skip=true;
			
				if (!skip)
				{
					//Play sound
					if (!cInput.GetKey("Jump") && j%(vitesse+1)==0) 
					{
						yield return new WaitForEndOfFrame();
						if (voice!="none") sAudioPlayerOfPlayer.PlaySound("Speech"+voice);
					}
					localText[i] =(string)localText[i] +((string)localTextFull[i])[j];
				}
				
				// This check runs after the append test, so the closing '>' is skipped as well.
				if (newChar==">") skip=false;
			}
			//Save line (avoid Unity colors when pasing the dialog text (TreatGetText))
			localText[i] =localTextFull[i];
		}
		localText=localTextFull;
		defilementTermine=true;
	}
	
	public virtual void GetChoices(UnityScript.Lang.Array choicesFr, UnityScript.Lang.Array choicesEn)
	{
		
		print(transform.name+": dialogue OBSOLETE. Recompilez son dialogue avec Myrnedit");
		
		// This local shadows the field; the empty array passed on means no choice gets an
		// end-of-dialogue icon.
		UnityScript.Lang.Array	endingDialog =new UnityScript.Lang.Array();
		GetChoices(choicesFr, choicesEn, endingDialog);
	}
		
	public virtual void GetChoices(UnityScript.Lang.Array choicesFr, UnityScript.Lang.Array choicesEn, UnityScript.Lang.Array endOrJump)
	{
		int	i;
		choiceSelected=-1;
		
		//Array des choix initiaux
		language=PlayerPrefs.GetInt("Language", 0);
		if (language==1) localChoices=choicesFr;
		else localChoices=choicesEn;
		
		endingDialog=endOrJump;
		
		//Et on calcul le nb de choix affichés
		nombreChoixAffiches=0;
		for (i = 0; i<localChoices.length; i++) if (!Equals(localChoices[i], " ")) nombreChoixAffiches++;
	}
	
	public virtual void ChangeNamePosition()
	{
		if (namePositionDroite) namePositionDroite=false;
		else namePositionDroite=true;
	}
	
	public virtual void OnGUI()
	{
		if (!displayed || RuntimeServices.ToBool(inMenu)) return;
		
		///////////////
		//Combien de place on prevois pour afficher le texte ?
		int		boxHeight	=sizeTextLineY*localText.length+15;
		
		//La position verticale est déterminée par le nb de lignes de texte
		int		boxPosY=Screen.height-boxHeight-190-10; //The position of the text-container
		
		
		//Pourrait être changé pour être plus dynamique mais le Dialoguer n'est pas une méthode assez stable pour cela, "5" choix maximum le système actuel ne peut pas en afficher plus car pas testé,
		//Combien de place réserver pour afficher les choix ?
		int		choicesBoxSizeY	=38*nombreChoixAffiches+10;
		// With exactly one entry, each row is taller. One visible choice gives a 60-pixel box
		// instead of 48, which makes 50-pixel rows.
		if(localChoices.length ==1) choicesBoxSizeY	=40*nombreChoixAffiches+20;
		
		//La position horizontale des deux box est calculée
		int		choicesBoxPosX  =Screen.width/2 - choicesBoxSizeX/2; //Center the ChoiceBox
		
		///////////////////
		//Bon, affichage !
		GUI.skin		=skin;
		GUI.skin.label.fontSize =20;
		// Update recomputes posBaseNom on every frame, so toggling namePositionDroite back
		// restores the left position. On the right, the name sits at boxPosX+424 for boxSizeX 680.
		if (namePositionDroite) posBaseNom =boxPosX + boxSizeX-boxSizeX/3 - 30; //Displaced to right   --  The Position where is displayed the name of the Person in the Dialog
		
		//Nom de la personne qui parle
		GUI.DrawTexture(new Rect(posBaseNom, boxPosY-45, boxSizeX/3, 50), squares[(int)colorDialog*6 +5]);
		GUI.DrawTexture(new Rect(posBaseNom+5, boxPosY-45+5, boxSizeX/3-10, 40), squares[(int)colorDialog*6 +2]);
		GUI.Label(new Rect(posBaseNom, boxPosY-45, boxSizeX/3, 50), nameOf);
		
		//Texte
		GUI.BeginGroup(new Rect(boxPosX, boxPosY, boxSizeX, boxHeight), "");
			GUI.DrawTexture(new Rect(0, 0, boxSizeX, boxHeight), squares[(int)colorDialog*6 +5]);
			for (int i = 0; i<localText.length; i++)
			{
				GUI.DrawTexture(new Rect(5, 7+sizeTextLineY*i, boxSizeX-10, sizeTextLineY), squares[(int)colorDialog*6 +3+i%2]);
				if (textDisplayed) GUI.Label(new Rect(10, 7+sizeTextLineY*i, boxSizeX-20, sizeTextLineY), (string)localText[i]);
			}
		GUI.EndGroup();
		
		//Choix
		if (localChoices!=null && localChoices.length!=0 && defilementTermine)
		{
			// The extra 100 pixels of group height leave room for the end-of-dialogue hint drawn
			// below the last row.
			GUI.BeginGroup(new Rect(choicesBoxPosX, boxPosY+boxHeight+5, choicesBoxSizeX, choicesBoxSizeY+100), "");
				GUI.DrawTexture(new Rect(0, 0, choicesBoxSizeX, choicesBoxSizeY), squares[(int)colorDialog*6 +5]);
				// n counts only drawn choices, so placeholders leave no gap, while i stays the
				// original index sent to GetReply.
				int n=0;
				for (int i=0; i<localChoices.length; i++)
				{		
				    bool	endBtn	=false;
					if (endingDialog.length>0 && RuntimeServices.ToBool(endingDialog[i])) endBtn=true;
					// For example, 3 visible choices give a box of 38*3+10=124 and rows of
					// (124-10)/3=38 pixels.
					int btnHeight = (choicesBoxSizeY-10)/nombreChoixAffiches;
					
					
					if (textDisplayed)
					{
						if (!Equals(localChoices[i], " "))
						{
							GUI.DrawTexture(new Rect(5, 5+btnHeight*n, choicesBoxSizeX-10, btnHeight), squares[(int)colorDialog*6 +n%2]);
							if (endBtn)
							{
								// An invisible label carrying a tooltip lets GUI.tooltip report
								// hovering over the icon. The tooltip is then cleared so the next
								// check reads only its own label.
								GUI.Label(new Rect(5, 5+btnHeight*n+btnHeight/2-16, 32, 32), new GUIContent("", "IconEnd"));
								GUI.DrawTexture(new Rect(5, 5+btnHeight*n+btnHeight/2-16, 32, 32), iconEndDialog);
							}
							if (GUI.tooltip=="IconEnd") 
							{
								if (language==1) GUI.Label(new Rect(0, 15+btnHeight*nombreChoixAffiches, choicesBoxSizeX/2, btnHeight), "Mettra fin au dialogue");
								else GUI.Label(new Rect(0, 15+btnHeight*nombreChoixAffiches, choicesBoxSizeX/2, btnHeight), "The dialog will end");
							}
				            GUI.tooltip	=string.Empty;
							
							
							Rect	btnRect	=new Rect(10, 5+btnHeight*n, choicesBoxSizeX-20, btnHeight);
							if (endBtn) btnRect =new Rect(40, 5+btnHeight*n, choicesBoxSizeX-80, btnHeight);
							
							
							// The tooltip holds the choice index as text, so the check below can
							// tell whether this row is hovered. Rows that are not hovered are
							// drawn at 0.7 alpha.
							GUI.Label(btnRect, new GUIContent("", string.Empty+i));
							
							
				            GUI.skin.label.fontSize =18;
				            if (GUI.tooltip!=string.Empty+i)
				            {
				                float	alpha=0.7f;
				                Color mycolor = GUI.color;
				                mycolor.a = alpha;
				                GUI.color =mycolor;
			                }
			                if (choiceSelected==i) GUI.color	=new Color(0,0,0, GUI.color.a);
			                if (GUI.Button(btnRect, ""))
							{
				                UnityScript.Lang.UnityRuntimeServices.Invoke(sDialogue, "GetReply", new object[]{i}, typeof(MonoBehaviour));
				                // A mouse click turns off keyboard preselection for the next
				                // dialogue opening.
				                PlayerPrefs.SetInt("NavigateDialogsWithKeyboard", 0);
			                }
							if (i<localChoices.length) GUI.Label(btnRect, (string)localChoices[i]);
							
				            // Colour and font size are restored after each row so the alpha and
				            // selection tint do not leak into the next one.
				            GUI.color =new Color(1,1,1,1);
				            GUI.skin.label.fontSize =20;
							n++;
						}
					}
				}
			GUI.EndGroup();
		}
	}
}

/// <summary>
/// Serializable settings for a page of text in two languages with optional page textures.
/// </summary>
[System.Serializable]
public class	Text
{
	public bool		enabled;
	public int		fontSize		=37;
	public Vector2			padding		=new Vector2(44, 40);
	public  GUISkin	skin;
	
	[TextArea(3, 10)]
	public string[]			textEn;
	[TextArea(3, 10)]
	public string[]			textFr;
	
	
	
	public Texture2D		texture;
	public Texture2D		textureFr;
	
	public Texture2D[]		texturesPages;
	public Vector2		sizePages;
	
	public int 		pageEnCours=1;
	
	/// <summary>
	/// sizePages is taken from the texture's dimensions only when a texture is already assigned at
	/// construction.
	/// </summary>
	public Text() 
	{
		if (pageEnCours==0) this.pageEnCours = 1;
		if (texture) sizePages = new Vector2(texture.width, texture.height);
	}
}
