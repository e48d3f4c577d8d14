using UnityEngine;

[System.Serializable]
public class cb : MonoBehaviour
{
	/*System Link*/
	public Shader toonOutline;
	private int mode = 0;
	private Timer Timers;
	private AnimatorManager animatorManager;
	private Inventory Inventaire;
	private Stats sStatsPlayer;
	private AudioPlayer sAudioPlayer;
	private SaveLoad sSaveLoad;
	private Transform camTrans;
	[HideInInspector]
	public bool thirdPerson = false;
	public GUISkin skinLookAt;
	
	/*System Link LookAt*/
	
	// system intern
	private Objet inventaireLookAt;

	//regarde a l'interieur du lookAtAction, lookAtHasRb, lookAtPrecisePosition, lookAtTag, lookAtRenderer, lookAtTransform et lookAtObjet / met a jour lookAtName, lookAtDescription
	private Vector3 lookAtPrecisePosition;
	private string lookAtAction;
	private string lookAtName;
	private string lookAtDescription;
	private string lookAtTag;
	private Transform lookAtTransform;
	private Renderer lookAtRenderer;
	private Vector3 changeColorIntensity = new Vector3(0.6f, 0.6f, 0.6f);
	private Shader baseShader;
	private bool lookAtHasRb;
	private Objet lookAtObjet;
	private Trigger lookAtTrigger;
	private Door lookAtDoor;
	private Stats lookAtStats;
	private ComputerChoice lookAtComputerChoice;

	private float pourcentVieRestant = 0;
	public Texture2D[] viseurs;
	public Texture2D[] viseursSpec;
	public Texture2D healthTexture;
	private float cursorOpacity = 1;
	private Texture2D aimIcon;
	[HideInInspector]
	public bool inDialogue = false;

	public void Start()
	{
		Inventaire = GetComponent<Inventory>();
		sSaveLoad = GetComponent<SaveLoad>();
		Timers = GetComponent<Timer>();
		sAudioPlayer = GetComponent<AudioPlayer>();
		sStatsPlayer = GetComponent<Stats>();
		camTrans = transform.Find("CameraPlayer");
		animatorManager = GetComponent<AnimatorManager>();
	}

	public void Update()
	{
		// No aiming or use while the game is paused (timeScale 0) or a dialogue is open.
		if (Time.timeScale != 0 && !inDialogue)
		{
			// look at something at the middle of the screen
			LookAtMiddleOfScreen();
			// select correct aiming icon.
			SelectAimingIcon();
			// The use key does nothing while the inventory is shown.
			if (lookAtTransform && cInput.GetKeyDown("Use") && !Inventory.displayed)
			{
				bool interracted = false;
				if (lookAtTransform.GetComponent<NPCDialog>())
				{
					if (!lookAtTransform.GetComponent<NPCDialog>().displayed) {lookAtTransform.GetComponent<NPCDialog>().Display(true);}
				}
				
				// actions spécifiques des tags
				else if(lookAtTag == "Door")
				{
					StartCoroutine(lookAtTransform.GetComponent<Door>().Open(false));
					
					if (lookAtTrigger) {lookAtTrigger.Use();}
					interracted = true;
				}
				else if (lookAtTag == "Trigger")
				{
					if (lookAtTrigger && TriggerCanBeInterracted()) {lookAtTrigger.Use();}
					else if (lookAtTransform.root.GetComponent<Trigger>().canBeInterractedWith) {lookAtTransform.root.GetComponent<Trigger>().Use();}
					interracted = true;
				}
				else if (lookAtObjet && lookAtObjet.quantityGiven > 0)
				{
					interracted = true;
					if (lookAtObjet.enVente)
					{
						if (Inventaire.Pay(lookAtObjet.valeurMarchande))
						{
							// Once bought, the item is no longer for sale, so it is picked up at
							// no cost from then on.
							lookAtObjet.enVente = false;
						}
						else {return;}
					}

					// va chercher l'objet.
					Inventaire.PickItem (lookAtTransform,lookAtObjet);
				}
				else if (lookAtTag == "Interractive")
				{
					if (lookAtTransform.GetComponent<Siege>())
					{
						lookAtTransform.GetComponent<Siege>().Sit(transform,lookAtPrecisePosition, true);
					}
					else {interracted = true;}
				}

				else if (lookAtTag == "Bed")
				{
					lookAtTransform.GetComponent<PierreResu>().SetRespawnPoint();
				}

				else if (lookAtTag == "DungeonCard")
				{
					if (lookAtTransform.GetComponent<DungeonCard>().canBeInteracted)
					{
						lookAtTransform.GetComponent<DungeonCard>().Used();
						interracted = true;
					}
				}

				else if (lookAtTag == "Mirror")
				{
					GetComponent<ChangeApparencePlayer>().CycleHairStyle();
				}
				else if (lookAtComputerChoice)
				{
					lookAtComputerChoice.Activated();
					sAudioPlayer.PlaySound("Computer0");
					interracted = true;
				}

				// sécure si l'action affecte le gamer.
				if (interracted)
				{
					// The animation only plays for actions marked as interactions; sitting, beds
					// and mirrors do not start it.
					animatorManager.SetTrigger("Interract");
				}
			}
		}
	}

	/// <summary>
	/// Only triggers that can be used and have no onCollisionTrigger name can be used with the key.
	/// </summary>
	public bool TriggerCanBeInterracted () {
		// si il a le script trigger.
		if (lookAtTrigger && lookAtTrigger.canBeInterractedWith && lookAtTrigger.onCollisionTrigger == string.Empty)
		{
			return true;
		}
		return false;
	}

	public void SelectAimingIcon()
	{
		// The opacity starts low each frame; the branches below raise it for things that can be
		// used.
		cursorOpacity = 0.1f;
		// si le viseur pointe un ennemi
		if (lookAtTag == "Creature")
		{
			cursorOpacity = 0.2f;
			// viseurs must hold at least 5 textures and viseursSpec at least 4, given the indices
			// used here and in OnGUI.
			aimIcon = viseurs[2];
		}

		else if (lookAtDoor && lookAtDoor.newMap != string.Empty && (!lookAtTrigger || TriggerCanBeInterracted()))
		{
			if (!lookAtTrigger || TriggerCanBeInterracted())
			{
				cursorOpacity = 0.5f;
				aimIcon = viseursSpec[3];
			}
		}
		else if(lookAtTag == "Door" || TriggerCanBeInterracted() || lookAtTag == "Choice" || lookAtTag == "PickUp" || lookAtTag == "Bed" || lookAtTag == "Interractive" || lookAtTag == "DungeonCard")
		{
			// Returns with opacity 0.1 and the icon from the previous frame left as it is.
			if (lookAtTag == "DungeonCard" && !lookAtTransform.GetComponent<DungeonCard>().canBeInteracted){return;} // return rien pour que le curseur disparaisse complet.
			cursorOpacity = 0.5f;
			if (!lookAtTrigger || TriggerCanBeInterracted()) {aimIcon = viseurs[1];}
		}
		else
		{
			cursorOpacity = 0.1f;
			if (lookAtHasRb) {aimIcon = viseurs[4];}
			else {aimIcon = viseurs[0];}
		}

	}

	public void OnGUI()
	{
		// When cast to int, 1.5 becomes 1, so the icon for a door to a new map is 16 × (2 + 1) =
		// 48 pixels.
		float guiOffset = 1.5f;
		GUI.skin = skinLookAt;
		// Nothing is drawn while paused, in third person or in a dialogue.
		if (Time.timeScale == 0 || thirdPerson || inDialogue){return;}

		float x = Screen.width;
		float y = Screen.height;
		Vector3 size1 = new Vector3(16, 32, 50);
		
		GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, cursorOpacity);
		
		int index = 0;
		// A trigger with its own cursor setting replaces the normal icon; values other than Action
		// and None draw nothing.
		if (!lookAtTrigger || lookAtTrigger.cursor == MouseIcon.Default)
		{
			if (lookAtTag == "Door" && lookAtDoor.newMap != string.Empty) {index = (int)guiOffset;}
			// pour agrandir le cusror pointant l'ennemi.
			if (lookAtTag == "Creature" || index != 0)
			{
				// An enemy icon is 16 × 2 = 32 pixels; it is divided back afterwards so the NPC
				// marker below uses the base size.
				size1.x = size1.x * ( 2 + index);
				size1.y = size1.y * ( 2 + index);
			}
			// Width and height both use size1.x, so the icon is drawn as a square centred on the
			// screen.
			GUI.DrawTexture (new Rect (x/2 - (size1.x/2), y/2 - (size1.x/2), size1.x, size1.x), aimIcon);
		
			if (lookAtTag == "Creature" || index != 0)
			{
				size1.x = size1.x / ( 2 + index);
				size1.y = size1.y / ( 2 + index);
			}
		
			// GUI du npc
			GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, 1);
			// NPC marker: 32 × 32, shifted 20 pixels right and down from the centre.
			Rect rect2 = new Rect (x/2 - (size1.y/2) + 20, y/2 - (size1.y/2) + 20, size1.y, size1.y);
			if (lookAtTag == "Creature" || lookAtTag == "Dialogue")
			{
				if (lookAtTransform.GetComponent<NPCDialog>())
				{
					GUI.DrawTexture (rect2, viseursSpec[2]);
				}
			}
		}
		else
		{
			MouseIcon action = lookAtTrigger.cursor;
			switch(action)
			{
				case MouseIcon.Action:
				GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, 0.5f);
				GUI.DrawTexture (new Rect (x/2 - (size1.x/2), y/2 - (size1.x/2), size1.x, size1.x), viseurs[1]);
				break;

				case MouseIcon.None:
				GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, 0.1f);
				GUI.DrawTexture (new Rect (x/2 - (size1.x/2), y/2 - (size1.x/2), size1.x, size1.x), viseurs[0]);
				break;
			}
		}
		// return the gui alpha value to default.
		GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, 1);
	}

	public void LookAtMiddleOfScreen()
	{
		// Stats is fetched again here in case this runs before Start.
		if (!sStatsPlayer) {sStatsPlayer = GetComponent<Stats>();}
		RaycastHit hit;
		/*
			NamesAndDescription
		*/
		// si il a toucher quelque chose
		int layer =  ~ (1 <<2 | 1 <<4 | 1 <<8 | 1 <<15 | 1 <<17);
		// The ray reaches 3 units, but only creatures are kept past 1.5 units; any other hit
		// between 1.5 and 3 clears the target, as if nothing were hit.
		Physics.Raycast( camTrans.position, camTrans.TransformDirection(Vector3.forward), out hit, 3.0f, layer);
		if( hit.transform)
		{
			// pass l'info dans cette variable pour eviter de la perdre.
			string tag = hit.transform.tag;
			//si lenemi est toujours le meme. par rapport au collider
			if (hit.transform == lookAtTransform)
			{
				// si il est toujours dans la range ou si c'etait un gooby
				if (hit.distance <= 1.5f || tag == "Creature")
				{
					// si c'est une creature qui est actif.
					if (tag == "Creature" && lookAtStats.actif)
					{
						// Keeps an active creature as the player's last enemy and restarts the
						// "LookAtMob" timer for as long as it stays aimed at.
						sStatsPlayer.lastEnemy = lookAtStats;
						Timers.Reset ("LookAtMob");
					}
					return;
				}
			}
			// reset les infos;
			Empty();
			// Creatures are accepted at any ray distance (up to 3) while their stats are active or
			// missing; anything else only within 1.5 units.
			if (hit.distance <= 1.5f || (tag == "Creature" && (!hit.transform.GetComponent<Stats>() || hit.transform.GetComponent<Stats>().actif)))
			{
				int language = PlayerPrefs.GetInt("Language", 0);
				//infos de base.
				if (lookAtTag == "Choice") {lookAtTransform.GetComponent<ComputerChoice>().LoseFocus();}
				lookAtDoor = hit.transform.GetComponent<Door>();
				lookAtTransform = hit.transform;
				lookAtTag = tag;
				lookAtPrecisePosition = hit.point;
				if (lookAtTransform.GetComponent<Rigidbody>()) {lookAtHasRb = true;}
				else {lookAtHasRb = false;}
				lookAtStats = lookAtTransform.GetComponent<Stats>();
				lookAtObjet = lookAtTransform.GetComponent<Objet>();
				if (lookAtObjet && !lookAtObjet.enabled) {lookAtObjet = null;}
				lookAtTrigger = lookAtTransform.GetComponent<Trigger>();

				//Projectile detecte
				if (lookAtObjet)
				{
					Projectile projectile = lookAtObjet.GetComponent<Projectile>();
					// A lethal projectile is never a target: everything is cleared and no name,
					// action or highlight is set.
					if (projectile && projectile.lethal) {Empty(); return;}
					if (language == 1) {lookAtAction = "Ramasser";}
					else {lookAtAction = "Pick up";}
					// The language index from PlayerPrefs also indexes names and description, so
					// those arrays need an entry for every language value.
					lookAtName = lookAtObjet.names[language];
					lookAtDescription = lookAtObjet.description[language];
				}
				
				// si il est un computer
				lookAtComputerChoice = lookAtTransform.GetComponent<ComputerChoice>();
				if (lookAtComputerChoice) {hit.transform.GetComponent<ComputerChoice>().Focus();}

				// si l'objet est un gooby
				if (tag == "Creature") {sStatsPlayer.lastEnemy = lookAtStats;}

				// si l'inventaire n'a pas les bonnes infos deja.
				if (inventaireLookAt != lookAtObjet)
				{
					Inventaire.GetLookAtInfos(lookAtObjet, lookAtName, lookAtDescription);
					inventaireLookAt = lookAtObjet;
				}

				//alors on change rendu de lobjet qui lattend pour le rendre en lumiere.
				if (lookAtObjet || lookAtTag == "Door" || lookAtTag == "Interractive" || (lookAtTag == "Trigger" && lookAtTrigger.canBeInterractedWith || lookAtTag == "DungeonCard"))
				{
					lookAtRenderer = lookAtTransform.GetComponent<Renderer>();

					// on applique des ajustements de couleur a la creature du viseur
					// si le viseur pointe un objet.
					if(lookAtObjet && lookAtRenderer)
					{
						//applique un effet moins envahisseant si l'objet est transparent ou placard
						mode = (lookAtRenderer.material.color.a == 1 && !lookAtObjet.highlightWithoutToon) ? 1 : 0;
					}
					else {mode = 0;}
					
					// régle removed si l'objet a un DungeonCard.
					if (lookAtTag == "DungeonCard" && !lookAtTransform.GetComponent<DungeonCard>().canBeInteracted){return;}

					if (lookAtRenderer && lookAtRenderer.material.HasProperty("_Color"))
					{
						if (mode == 0)
						{
							// Adds 0.6 to each colour channel; Empty takes the same 0.6 off again,
							// so both amounts must stay the same.
							lookAtRenderer.material.color += new Color(changeColorIntensity.x, 0, 0, 0);
							lookAtRenderer.material.color += new Color(0, changeColorIntensity.y, 0, 0);
							lookAtRenderer.material.color += new Color(0, 0, changeColorIntensity.z, 0);
						}
						else
						{
							// The original shader is kept so Empty can put it back.
							baseShader = lookAtRenderer.material.shader;
							lookAtRenderer.material.shader = toonOutline;
						}
					}
					
					
					//on affecte pour chaque enfants de lobjet en le viseur le tags specifiques.
					foreach (Transform autres in lookAtTransform)
					{
						// Children with these names are never highlighted, and Empty skips the
						// same names, so both lists must match.
						if (autres.name != "Explosion" && autres.name != "FeuMeche" && autres.name != "Shop_icon"
					  	    && autres.name != "Shop_price" && autres.name != "Shop_gold")
						{
							//on recupere le shader.
							Renderer rendererAutres = autres.GetComponent<Renderer>();
		
							//on applique des ajustements de couleur a la creature du viseur.
							if(rendererAutres && rendererAutres.material.HasProperty("_Color"))
							{
								if (mode == 0)
								{
									rendererAutres.material.color += new Color(changeColorIntensity.x, 0, 0, 0);
									rendererAutres.material.color += new Color(0, changeColorIntensity.y, 0, 0);
									rendererAutres.material.color += new Color(0, 0, changeColorIntensity.z, 0);
								}
								else
								{
									if (!lookAtRenderer || lookAtRenderer.material.shader != toonOutline) {baseShader = rendererAutres.material.shader;}
									rendererAutres.material.shader = toonOutline;
								}
							}
						}
					}
				}
				return;
			}
		}
		//on reset tout.
		Empty();
	}

	/// <summary>
	/// Undoes the highlight on the current target and clears every look-at field; it runs every
	/// frame when nothing is hit.
	/// </summary>
	public void Empty()
	{
		if (lookAtTag == "Choice") {lookAtTransform.GetComponent<ComputerChoice>().LoseFocus();}

		// si un objet etait deja identifier.
		if (lookAtTransform && lookAtObjet || lookAtTag == "Door" ||lookAtTag == "Interractive" || (lookAtTag == "Trigger" && lookAtTrigger.canBeInterractedWith || lookAtTag == "DungeonCard"))
		{
			//change les ajustements de couleurs des parents de l'objet vise.
			if (lookAtRenderer)
			{
				// Mode is worked out again by the same rule as when the highlight was applied, so
				// the matching undo is used.
				if (lookAtObjet) {mode = (lookAtRenderer.material.color.a == 1 && !lookAtObjet.highlightWithoutToon) ? 1 : 0;}
				else {mode = 0;}
				// A DungeonCard gets a plain white colour back instead of the 0.6 being taken off.
				if (lookAtTag == "DungeonCard") {lookAtRenderer.material.color = new Color(1,1,1);}
				else if (lookAtRenderer.material.HasProperty("_Color"))
				{
					if (mode == 0)
					{
						lookAtRenderer.material.color -= new Color(changeColorIntensity.x, 0, 0, 0);
						lookAtRenderer.material.color -= new Color(0, changeColorIntensity.y, 0, 0);
						lookAtRenderer.material.color -= new Color(0, 0, changeColorIntensity.z, 0);
					}
					else {lookAtRenderer.material.shader = baseShader;}
				}
			}
			if (lookAtTransform)
			{
				//change les ajustements de couleurs des enfants de l'objet vise
				foreach (Transform autres2 in lookAtTransform)
				{
					// pour les trucs pas standart.
					if (autres2.name != "Explosion" && autres2.name != "FeuMeche" && autres2.name != "Shop_icon"
					    && autres2.name != "Shop_price" && autres2.name != "Shop_gold")
					{
						Renderer rendererAutres1 = autres2.GetComponent<Renderer>();
							
						if (rendererAutres1 && rendererAutres1.material.HasProperty("_Color"))
						{
							if (mode == 0)
							{
								rendererAutres1.material.color -= new Color(changeColorIntensity.x, 0, 0, 0);
								rendererAutres1.material.color -= new Color(0, changeColorIntensity.y, 0, 0);
								rendererAutres1.material.color -= new Color(0, 0, changeColorIntensity.z, 0);
							}
							else {rendererAutres1.material.shader = baseShader;}
						}
					}
				}
			}
		}
		//on reset toutes les variables.
	lookAtTransform = null;
	lookAtRenderer = null;
	lookAtName = string.Empty;
	lookAtAction = string.Empty;
	lookAtDescription = string.Empty;
	lookAtPrecisePosition = Vector3.zero;
	lookAtTag = string.Empty;
	lookAtHasRb = false;
	lookAtObjet = null;
	lookAtTrigger = null;
	lookAtDoor = null;
	lookAtStats = null;
	lookAtComputerChoice = null;
	// The inventory is cleared only if it was given an object, so this happens once and not every
	// frame.
	if (inventaireLookAt != null)
	{
		// remove les infos de l'inventaire (quel que soit la langue, l'inventaire trouve la langue tout seul.)
		Inventaire.GetLookAtInfos(null,string.Empty,string.Empty);
		inventaireLookAt = null;
	}
	}
}
