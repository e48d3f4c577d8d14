using UnityEngine;
using UnityScript.Lang;

/* -------------------------------------------------------------------------

@DES :Scripts to grabs dialogues from NPC's gameobject to display text and choices.

--- HOW TO INSTALL/USE ---

1. Assurez-vous d'avoir NPCDialog.cs dans le gameobject du personnage.
2. Remplissez les tableaux des textLine, textLineEn, choices et choicesEn. !!!! ATTENTION !!!!
   La variable scriptNPCDial.blocDisplayed doit avoir le même nom que l'index du tableau à modifier.
   Ex: Si le texte que vous voulez modifier est "bloc4", un des tableaux doit correspondre à l'index 4 :
   case 4: textLine.Push("Votre texte");
3. Assurez-vous d'avoir le bon nombre de tableaux de choix correspondant aux choix donnés dans
   le NPCDialog.cs de ce perso. Ex: Si vous avez le bloc de texte [Question, reponse1, reponse2],
   remplissez la première case du tableau de choices avec reponse1 et la 2ème avec reponse2.
4. Faîtes la fonction GetReply pour rediriger le joueur dans les textes. Utilisez les fonctions "Jump" et "End"
   Ex: Si le bloc actuel affiché est le 4, et la réponse choisie est reponse1, Jump(5)

-- VARIABLES --

blocDisplayed: Bloc de texte affiché présentement
choixFait:	Choix fait par le joueur. Commence à 0.

-- FONCTIONS --

GetText()	: Grab le texte tout dépendamment du blocDisplayed du npcDialog
GetReply()	: Lorsque le joueur a sélectionné un choix, la redirection est prise en compte ici.
			  Bien s'assurer d'avoir le même index que dans GetText() comparé à scriptNPCDial.blocDisplayed
ClearArrays(): RESET ! NE PAS TOUCHER !
Jump(i)		: Saute au bloc donné par la variable.
End(i)		: Ferme la fenêtre. Save aussi le nouveau bloc.

------------------------------------------------------------------------- */

[System.Serializable]
[AddComponentMenu("Scripts/- Dialogues/pretreTychoV2")]
public class pretreTychoV2 : MonoBehaviour {

	// Var dont on a join.
	private Switches Switches;
	private NPCDialog scriptNPCDial;
	private NPC scriptNPC;
	private Stats sStats;
	private Inventory Inventaire;

	// Var dont on ne join pas.
	private Array textLine = new Array();
	private Array textLineEn = new Array();
	private int choixFait;
	public int numberOfChoicesMax = 4;
	private Array choices = new Array();
	private Array choicesEn = new Array();

	// Sets up la connexion avec NPCDialog.cs
	public virtual void Start(){
		// NPCDialog is looked up on this same GameObject, so this component only works next to an
		// NPCDialog. Registering it as sDialogue is how NPCDialog reaches this script's GetText
		// and GetReply.
		scriptNPCDial = GetComponent<NPCDialog>();
		scriptNPCDial.sDialogue = this;
		scriptNPC = GetComponent<NPC>();
		sStats = GetComponent<Stats>();

		// EDITOR //
		// Recrée les arrays pour péter refresh.
		if(Application.isEditor){ arrRefresh = new Array(); }
	}

	// EDITOR //
	// Recrée les arrays pour péter refresh.
	private Array arrRefresh;
	/// <summary>
	/// Unity does not serialize private fields, so arrRefresh comes back null after the editor
	/// reloads scripts. The null check then re-runs Start to rebuild the cached references. This
	/// only happens in the editor.
	/// </summary>
	public virtual void Update(){
		if(Application.isEditor && arrRefresh == null){  Start();  }
	}

	// Get the SwitchScript
	public virtual void GetPlayer(){
		// Needs an object tagged "Player" in the scene. Without one, gameOb is null and the next
		// line throws.
		GameObject gameOb = GameObject.FindGameObjectWithTag("Player");
		Switches = (Switches)gameOb.GetComponent("Switches");
		Inventaire = gameOb.GetComponent<Inventory>();
	}

	// Voici la fonction principale. C'est ici que sont écrits les texte et les choix pour le perso
	public virtual void GetText(){

		// The player components are fetched on first use rather than in Start. The Switches checks
		// in case 0 and GetReply depend on this lookup having run.
		if(!Switches || !Inventaire){ GetPlayer(); }

		// Each case number is a bloc index. Jump and End values must match one of these cases. Any
		// other value pushes nothing, but the arrays are still cleared afterwards.
		switch(scriptNPCDial.blocDisplayed){

			case 0:
				// Texte du joueur (VO et VE)
				textLine.Push("*Il vous regarde avec un air de dément*");									textLineEn.Push("");
				textLine.Push("Hein ?! Qu'est-ce que tu me veux ?!");										textLineEn.Push("");
				// Choice positions are the choixFait indices that GetReply tests. This first
				// choice is index 0.
				choices.Push("Non, rien");																	choicesEn.Push("Ok, follow me !");
				// A blank " " entry keeps the slot at index 1 when the switch is missing. Index 1
				// then stays a valid pick, and GetReply re-checks the same switch before deciding
				// where to go.
				if(Switches.HasSwitch("attaqueAubergeResolue")){ choices.Push("L'aubergiste m'a dit de venir vous voir"); } else { choices.Push(" "); }	choicesEn.Push("Wait for me here");
				// Lines and choices must be fully pushed before being handed over. Both calls read
				// the arrays as they are at this moment.
				scriptNPCDial.GetText(textLine, textLineEn);
				scriptNPCDial.GetChoices(choices, choicesEn);
				break;

			case 1:
				textLine.Push("Piliers ?! Les piliers de Rez-Hu ?!");										textLineEn.Push("");
				textLine.Push("Divins ! Ils sont divins ! L'élu pourra les activer ! L'ELU !!!");			textLineEn.Push("");
				choices.Push("Heu, oui, d'accord");															choicesEn.Push("Ok, follow me !");
				choices.Push("Je pense en avoir activé");													choicesEn.Push("Wait for me here");
				scriptNPCDial.GetText(textLine, textLineEn);
				scriptNPCDial.GetChoices(choices, choicesEn);
				break;

			case 2:
				textLine.Push("*Il vous regarde de haut en bas*");											textLineEn.Push("");
				textLine.Push("NON ! TU MENS ! HERESIE !!");												textLineEn.Push("");
				choices.Push("Bon... je crois que je vais vous laisser...");								choicesEn.Push("Ok, follow me !");
				choices.Push("[Lui montrer l'orbe] Je crois que c'est à cause de ça");						choicesEn.Push("Wait for me here");
				scriptNPCDial.GetText(textLine, textLineEn);
				scriptNPCDial.GetChoices(choices, choicesEn);
				break;

			case 3:
				textLine.Push("Moui, moui... Je vois...");													textLineEn.Push("");
				textLine.Push("Enfin non, je ne vois pas. Pourquoi ?!");									textLineEn.Push("");
				choices.Push("[Lui montrer l'orbe] Un mage a voulu m'attaquer à cause de ça");				choicesEn.Push("Ok, follow me !");
				scriptNPCDial.GetText(textLine, textLineEn);
				scriptNPCDial.GetChoices(choices, choicesEn);
				break;

			case 4:
				textLine.Push("Mais c'est un des orbes !");													textLineEn.Push("");
				textLine.Push("Celui-ci contrôle les piliers...");											textLineEn.Push("");
				choices.Push("Ceux avec les cristaux qui tournent autour ?");								choicesEn.Push("Ok, follow me !");

				scriptNPCDial.GetText(textLine, textLineEn);
				scriptNPCDial.GetChoices(choices, choicesEn);
				break;

			case 5:
				textLine.Push("Oui ! Ce sont les piliers de Rez-Hu.");										textLineEn.Push("");
				textLine.Push("...Attends une seconde... Si tu possèdes un des orbes...");					textLineEn.Push("");
				choices.Push("Oui ?");																		choicesEn.Push("Ok, follow me !");

				scriptNPCDial.GetText(textLine, textLineEn);
				scriptNPCDial.GetChoices(choices, choicesEn);
				break;

			case 6:
				textLine.Push("Tu est le Sauveur !");														textLineEn.Push("");
				textLine.Push("Tu est venu mettre fin à la nuit éternelle qui touche le monde !");			textLineEn.Push("");
				// From here on, only the French choice arrays are filled. choicesEn is passed
				// empty.
				choices.Push("...Ça ne touche que votre village en fait");
				scriptNPCDial.GetText(textLine, textLineEn);
				scriptNPCDial.GetChoices(choices, choicesEn);
				break;

			case 7:
				textLine.Push("*Il continue sans vous écouter*");											textLineEn.Push("");
				textLine.Push("Oui ! Loué soit Tabernak ! Le Sauveur est enfin là !");						textLineEn.Push("");
				choices.Push("Vous l'attendiez depuis longtemps, ce sauveur ?");
				scriptNPCDial.GetText(textLine, textLineEn);
				scriptNPCDial.GetChoices(choices, choicesEn);
				break;

			case 8:
				textLine.Push("Au moins trois jours !");													textLineEn.Push("");
				textLine.Push("Depuis cette terrible malédiction...");										textLineEn.Push("");
				choices.Push("D'accord...");
				scriptNPCDial.GetText(textLine, textLineEn);
				scriptNPCDial.GetChoices(choices, choicesEn);
				break;

			case 9:
				textLine.Push("Bien, bien, bien...");														textLineEn.Push("");
				textLine.Push("Puisque tu est là, on va pouvoir commencer !");								textLineEn.Push("");
				choices.Push("Commencer quoi ?");
				scriptNPCDial.GetText(textLine, textLineEn);
				scriptNPCDial.GetChoices(choices, choicesEn);
				break;

			case 10:
				textLine.Push("La restoration du jour bien entendu !");										textLineEn.Push("");
				textLine.Push("On doit d'abord trouver d'où vient la malédiction.");						textLineEn.Push("");
				choices.Push("Ok. Une piste ?");
				scriptNPCDial.GetText(textLine, textLineEn);
				scriptNPCDial.GetChoices(choices, choicesEn);
				break;

			case 11:
				textLine.Push("Hmmm... Il y a bien quelque chose mais...");									textLineEn.Push("");
				textLine.Push("Non, ça ne doit pas être ça...");											textLineEn.Push("");
				choices.Push("Dites toujours, on ne sait jamais");
				scriptNPCDial.GetText(textLine, textLineEn);
				scriptNPCDial.GetChoices(choices, choicesEn);
				break;

			case 12:
				textLine.Push("Il y a une secte vivant sous le village.");									textLineEn.Push("");
				textLine.Push("Ils ne font de mal à personne et vivent en reclus dans le sous-sol.");		textLineEn.Push("");
				choices.Push("Hmmm...");
				scriptNPCDial.GetText(textLine, textLineEn);
				scriptNPCDial.GetChoices(choices, choicesEn);
				break;
			case 13:
				textLine.Push("Je ne pense pas qu'ils aient un mage assez puissant pour maintenir une nuit éternelle cela dit.");	textLineEn.Push("");
				textLine.Push("Surtout sur le monde entier...");											textLineEn.Push("");
				choices.Push("Sur le village... Comment je peux descendre les voir ?");
				scriptNPCDial.GetText(textLine, textLineEn);
				scriptNPCDial.GetChoices(choices, choicesEn);
				break;
			case 14:
				textLine.Push("Aucune idée.");																textLineEn.Push("");
				textLine.Push("Des membres passent parfois se ravitailler à l'auberge. tu devrais te renseigner là-bas.");textLineEn.Push("");
				choices.Push("D'accord. a plus tard !");
				scriptNPCDial.GetText(textLine, textLineEn);
				scriptNPCDial.GetChoices(choices, choicesEn);
				break;
			case 15:
				textLine.Push("Le Sauveur !");																textLineEn.Push("");
				textLine.Push("Qu'est-ce que tu veux ?");													textLineEn.Push("");
				choices.Push("Je passais simplement");
				scriptNPCDial.GetText(textLine, textLineEn);
				scriptNPCDial.GetChoices(choices, choicesEn);
				break;
		}

		// This gives the fields fresh instances instead of emptying the old ones. The arrays
		// already passed to NPCDialog keep their contents, and the next bloc starts empty.
		ClearArrays();

	}

	/// <summary>
	/// choixFait is the 0-based position of the picked entry in the choices array pushed for the
	/// current bloc. An index with no matching if does nothing, and the window stays as it is.
	/// </summary>
	public virtual void GetReply(int choixFait){

		switch(scriptNPCDial.blocDisplayed){

		case 0:
			// Vide les arrays après avoir choisi la bonne réplique // OBLIGATOIRE POUR NOUVELLES FONCTIONS
			ClearArrays();

			if(choixFait == 0){ End(0); }
			// If the switch is set, the dialogue goes straight to bloc 3. If not, it redisplays
			// bloc 0, so the blank choice just loops back.
			if(choixFait == 1 &&  Switches.HasSwitch("attaqueAubergeResolue")){ Jump(3); }else if(choixFait == 1 &&  !Switches.HasSwitch("attaqueAubergeResolue")){ Jump(0);}
			break;

		case 1:
			// Vide les arrays après avoir choisi la bonne réplique // OBLIGATOIRE POUR NOUVELLES FONCTIONS
			ClearArrays();

			if(choixFait == 0){ Jump(0); }
			if(choixFait == 1){ Jump(2); }

			break;

		case 2:
			// Vide les arrays après avoir choisi la bonne réplique // OBLIGATOIRE POUR NOUVELLES FONCTIONS
			ClearArrays();

			if(choixFait == 0){ End(0); }
			if(choixFait == 1){ Jump(4);}

			break;

		case 3:
			// Vide les arrays après avoir choisi la bonne réplique // OBLIGATOIRE POUR NOUVELLES FONCTIONS
			ClearArrays();

			if(choixFait == 0){ Jump(4); }
			break;

		case 4:
			// Vide les arrays après avoir choisi la bonne réplique // OBLIGATOIRE POUR NOUVELLES FONCTIONS
			ClearArrays();

			if(choixFait == 0){ Jump(5); }

			break;

		case 5:
			// Vide les arrays après avoir choisi la bonne réplique // OBLIGATOIRE POUR NOUVELLES FONCTIONS
			ClearArrays();

			if(choixFait == 0){ Jump(6); }

			break;

		case 6:
			// Vide les arrays après avoir choisi la bonne réplique // OBLIGATOIRE POUR NOUVELLES FONCTIONS
			ClearArrays();

			if(choixFait == 0){ Jump(7); }

			break;

		case 7:
			// Vide les arrays après avoir choisi la bonne réplique // OBLIGATOIRE POUR NOUVELLES FONCTIONS
			ClearArrays();

			if(choixFait == 0){ Jump(8); }

			break;

		case 8:
			// Vide les arrays après avoir choisi la bonne réplique // OBLIGATOIRE POUR NOUVELLES FONCTIONS
			ClearArrays();

			if(choixFait == 0){ Jump(9); }

			break;
		case 9:
			// Vide les arrays après avoir choisi la bonne réplique // OBLIGATOIRE POUR NOUVELLES FONCTIONS
			ClearArrays();
			
			if(choixFait == 0){ Jump(10); }
			
			break;
		case 10:
			// Vide les arrays après avoir choisi la bonne réplique // OBLIGATOIRE POUR NOUVELLES FONCTIONS
			ClearArrays();
			
			if(choixFait == 0){ Jump(11); }
			
			break;
		case 11:
			// Vide les arrays après avoir choisi la bonne réplique // OBLIGATOIRE POUR NOUVELLES FONCTIONS
			ClearArrays();
			
			if(choixFait == 0){ Jump(12); }
			
			break;
		case 12:
			// Vide les arrays après avoir choisi la bonne réplique // OBLIGATOIRE POUR NOUVELLES FONCTIONS
			ClearArrays();
			
			if(choixFait == 0){ Jump(13); }
			
			break;
		case 13:
			// Vide les arrays après avoir choisi la bonne réplique // OBLIGATOIRE POUR NOUVELLES FONCTIONS
			ClearArrays();
			
			if(choixFait == 0){ Jump(14); }
			
			break;
		case 14:
			// Vide les arrays après avoir choisi la bonne réplique // OBLIGATOIRE POUR NOUVELLES FONCTIONS
			ClearArrays();
			
			// The quest is added before End. End(15) then makes bloc 15 the place where the next
			// conversation opens.
			if(choixFait == 0){ Switches.Quest("Add", "[Quest]LaSecte"); End(15); }
			
			break;
		case 15:
			// Vide les arrays après avoir choisi la bonne réplique // OBLIGATOIRE POUR NOUVELLES FONCTIONS
			ClearArrays();
			
			// Ending on 15 again keeps this character on the short greeting from now on.
			if(choixFait == 0){ End(15); }
			
			break;
		}
	}

	// Vide les arrays
	public virtual void ClearArrays(){
		// New instances are used rather than clearing in place, so references already handed to
		// NPCDialog are left untouched.
		choices = new Array();
		choicesEn = new Array();
		textLine = new Array();
		textLineEn = new Array();
	}

	// Saute à un bloc de texte
	public virtual void Jump(int nextHop){
		scriptNPCDial.blocDisplayed = nextHop;
		GetText();
	}

	// Ferme et définit un nouveau bloc de texte
	public virtual void End(int nextHop){
		scriptNPCDial.Display(false);
		scriptNPCDial.blocDisplayed = nextHop;
		ClearArrays();
	}

	public virtual void Main(){
	}
}
