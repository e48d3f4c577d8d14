/*
 * Runs the innkeeper's two-language conversation, which gives the player the Bourg-Le-Pif quest
 * and can ask for two gold coins. NPCDialog holds the current bloc number; GetText builds the
 * French and English lines and choices for that bloc and passes them on, and GetReply receives the
 * chosen index, applies effects and either jumps or ends. Blocs 0 to 7 form a single chain that
 * sets a switch at the start and adds the quest at bloc 6. Bloc 8 branches on paying, and every
 * exit ends on bloc 11, so later visits open there and can loop through the rental and curse talk
 * in blocs 12 to 14.
 */
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
[AddComponentMenu("Scripts/- Dialogues/SORCERER_AubergisteQuest")]
public class SORCERER_AubergisteQuest : MonoBehaviour {
	
	/// <summary>
	/// Switches and Inventaire are the player's components, filled lazily by GetPlayer on the first
	/// GetText call.
	/// </summary>
	private Switches Switches;
	private NPCDialog scriptNPCDial;
	private Emotions sEmotions;
	private NPC scriptNPC;
	private Stats sStats;
	private Inventory Inventaire;
	
	/// <summary>
	/// textLine and textLineEn are parallel: each bloc pushes the same number of lines to both.
	/// </summary>
	private Array textLine = new Array();
	private Array textLineEn = new Array();
	private int choixFait;
	public int numberOfChoicesMax = 4;
	private Array choices = new Array();
	private Array choicesEn = new Array();
	/// <summary>
	/// One flag per choice: true where the reply ends the talk, false where it jumps to another
	/// bloc.
	/// </summary>
	private Array endOrJump = new Array();
	/// <summary>
	/// Only Start sets this, and only in the editor; Update treats null there as a sign that Start
	/// has to run again.
	/// </summary>
	private Array arrRefresh;
	
	//------------------------------------------
	
	public virtual void Start () {
		scriptNPCDial = (NPCDialog)GetComponent(typeof(NPCDialog));
		sEmotions = (Emotions)GetComponent(typeof(Emotions));
		// Gives NPCDialog a reference to this script as the active dialogue.
		scriptNPCDial.sDialogue = this;
		scriptNPC = (NPC)GetComponent(typeof(NPC));
		sStats = (Stats)GetComponent(typeof(Stats));
		if(Application.isEditor){arrRefresh = new Array();}
	}
	
	public virtual void Update () {
		if(Application.isEditor && arrRefresh == null){Start();}
	}
	
	public virtual void SetEmotion(float wait, string nameR, bool setAsDefault, float timeBeforeRevertR){
		// This overload runs the Emotions call as a coroutine so the wait argument can delay the
		// change.
		if(!sEmotions){print(name + " n'a pas de script Emotions.js"); return;}
		StartCoroutine(sEmotions.SetEmotion(wait, nameR, setAsDefault, timeBeforeRevertR));
	}
	
	public virtual void SetEmotion(string nameR, bool setAsDefault, float timeBeforeRevertR){
		// This overload calls Emotions directly, without waiting; both print a message and return
		// when Emotions is absent.
		if(!sEmotions){print(name + " n'a pas de script Emotions.js"); return;}
		sEmotions.SetEmotion(nameR, setAsDefault, timeBeforeRevertR);
	}
	
	//------------------------------------------ On récupère ces deux scipts pour savoir comment lire les variables
	
	public virtual void GetPlayer()  {
		// Both player components come from the object tagged Player.
		GameObject Player = GameObject.FindGameObjectWithTag("Player");
		Switches = (Switches)Player.GetComponent("Switches");
		Inventaire = (Inventory)Player.GetComponent(typeof(Inventory));
	}
	
	
	//------------------------------------------	GetText
	
	public virtual void GetText() {
		// Refetches when either reference is missing, so it also recovers after the editor rerun
		// of Start.
		if(!Switches || !Inventaire)GetPlayer();
		
		// Each case pushes its flags, lines and choices, then passes them to NPCDialog, text first
		// and then choices.
		switch (scriptNPCDial.blocDisplayed){
			
			case 0:
				// Blocs 0 to 7 each offer one choice that jumps to the next bloc.
				endOrJump.Push(false);
				textLine.Push("Ah ! Enfin réveillé !");
				textLine.Push("Un homme a demandé à vous voir, un type bizarre.");
				
				choices.Push("Splendide, où est-il ?");
				
				textLineEn.Push("Ah! Finally awake!");
				textLineEn.Push("A guy asked to see you, a weird guy.");
				
				choicesEn.Push("Great! Where is he?");
				
				scriptNPCDial.GetText(textLine, textLineEn);
				scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);
			break;
			
			case 1:
				endOrJump.Push(false);
				textLine.Push("C'était il y a 5 ou 6 heures, j'ai voulu vous réveiller mais, toujours endormi, vous avez menacé de me tuer si je le faisais.");
				textLine.Push("Bref, il est parti maintenant mais il a laissé un message pour vous.");
				
				choices.Push("Ah ?");
				
				textLineEn.Push("Well, that was 5 or 6 hours ago, I tried to wake you up but, still in your sleep, you threatened to kill me if I did.");
				textLineEn.Push("Anyway, he's gone now, but he left a message for you.");
				
				choicesEn.Push("Huh ?");
				
				scriptNPCDial.GetText(textLine, textLineEn);
				scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);
			break;
			
			case 2:
				endOrJump.Push(false);
				textLine.Push("Il m'a dit de vous dire qu'il vous attendrait à Bourg-Le-Pif.");
				textLine.Push("Après il est parti... Il n'a même pas signé le livre d'or, pfff...");
				
				choices.Push("Bourg-Le-Pif ? C'est loin d'ici ?");
				
				textLineEn.Push("He told me, he's waiting for you at Hassle-Town.");
				textLineEn.Push("Then, he left... without signing the guest book, pffft...");
				
				choicesEn.Push("Hassle-Town? Is it far from here?");
				
				scriptNPCDial.GetText(textLine, textLineEn);
				scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);
			break;
			
			case 3:
				endOrJump.Push(false);
				textLine.Push("Non, non, pas du tout.");
				textLine.Push("Il suffit de suivre le chemin dehors, prendre à droite à l'embranchement puis continuer tout droit...");
				
				choices.Push("Super, c'est vraiment pas loin !");
				
				textLineEn.Push("No, no. It's not far at all.");
				textLineEn.Push("You just have to follow the path outside, turn right and then keep following the path...");
				
				choicesEn.Push("Great! It's really not far!");
				
				scriptNPCDial.GetText(textLine, textLineEn);
				scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);
			break;
			
			case 4:
				endOrJump.Push(false);
				textLine.Push("...après vous entrez dans la mine et en principe il y a un passage qui mène directement au village.");
				textLine.Push("C'est assez isolé.");
				
				choices.Push("Traverser une mine, pfff...");
				
				textLineEn.Push("...then you enter the mine, and there should be a passage leading directly to the town.");
				textLineEn.Push("It's quite isolated.");
				
				choicesEn.Push("Passing through a mine? *Sigh*");
				
				scriptNPCDial.GetText(textLine, textLineEn);
				scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);
			break;
			
			case 5:
				endOrJump.Push(false);
				textLine.Push("Oui, surtout qu'elle est abandonnée.");
				textLine.Push("Certains prétendent-même qu'elle est hantée !");
				
				choices.Push("Oui donc en fait c'est super long pour rejoindre le village...");
				
				textLineEn.Push("Yeah, especially since it's abandoned.");
				textLineEn.Push("Some people even say it's haunted!");
				
				choicesEn.Push("Yeah, so... In fact, the town is really far away...");
				
				scriptNPCDial.GetText(textLine, textLineEn);
				scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);
			break;
			
			// Repeats the directions from bloc 3; its single choice adds the quest in GetReply
			// before moving to bloc 7.
			case 6:
				endOrJump.Push(false);
				textLine.Push("Non, non, pas du tout.");
				textLine.Push("Il suffit de suivre le chemin, prendre à droite à l'embranchement puis continuer tout droit...");
				
				choices.Push("Ça va, j'ai compris ! Je me mets en route !");
				
				textLineEn.Push("No, no. It's not far at all.");
				textLineEn.Push("You just have to follow the path outside, turn right and then keep following the path...");
				
				choicesEn.Push("Yeah, yeah, I'm leaving...");
				
				scriptNPCDial.GetText(textLine, textLineEn);
				scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);
			break;
			
			case 7:
				endOrJump.Push(false);
				textLine.Push("Hé !");
				textLine.Push("Il faut payer avant !");
				
				choices.Push("J'avais payé d'avance...");
				
				textLineEn.Push("Hey!");
				textLineEn.Push("You first have to pay!");
				
				choicesEn.Push("I paid when I arrived...");
				
				scriptNPCDial.GetText(textLine, textLineEn);
				scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);
			break;
			
			case 8:
				endOrJump.Push(false);
				// Two false flags: both choices here jump, to bloc 10 or to bloc 9 or 8.
				endOrJump.Push(false);
				textLine.Push("Pas pour la chambre, pour le message...");
				textLine.Push("Je suis aubergiste moi, pas postier... Puis vot' gars il a pas signé le livre...");
				
				choices.Push("Pas question que je paye pour ça, au revoir !");
				// When HasGold(2) fails, a single space stands in for the paying choice, which
				// keeps index 1 aligned with its flag.
				if(Inventaire.HasGold(2))choices.Push("Bon bah, ça va, voilà [Donner deux pièces d'or]");
				else choices.Push(" ");
				
				textLineEn.Push("Not for the room, for the message...");
				textLineEn.Push("I'm an innkeeper, not a postman... And your pal' didn't sign the book so...");
				
				choicesEn.Push("I will not pay for that. Goodbye");
				if(Inventaire.HasGold(2))choicesEn.Push("*Sigh* Okay [Give two gold coins]");
				else choicesEn.Push(" ");
				
				scriptNPCDial.GetText(textLine, textLineEn);
				scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);
			break;
			
			case 9:
				endOrJump.Push(false);
				textLine.Push("Hey mais je décon~");
				textLine.Push("Heu, merci... C'est gentil !");
				
				choices.Push("Allez, cette fois je m'en vais");
				
				textLineEn.Push("Ah ah, I was just kidd~");
				textLineEn.Push("Huh... Thanks... Very kind of you!");
				
				choicesEn.Push("Okay, I'm gone");
				
				scriptNPCDial.GetText(textLine, textLineEn);
				scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);
			break;
			
			case 10:
				// Blocs 10, 11 and 15 share one layout: choice 0 ends the talk and choice 1 asks
				// about the rental, which jumps to bloc 12.
				endOrJump.Push(true);
				endOrJump.Push(false);
				textLine.Push("Ah ah, je déconnais.");
				textLine.Push("Allez, je vous laisse vous en aller. Votre chambre reste ouverte si jamais.");
				
				choices.Push("D'accord, au revoir !");
				choices.Push("Huh ? La location dure combien de temps ?");
				
				textLineEn.Push("He he he! I was just kidding.");
				textLineEn.Push("Alright then, I'll let you go. Your room is still available and paid, if you need it.");
				
				choicesEn.Push("Nice, goodbye!");
				choicesEn.Push("Huh? How long is the rental?!");
				
				scriptNPCDial.GetText(textLine, textLineEn);
				scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);
			break;
			
			case 11:
				// Bloc 11 is where the talk restarts after any End here, so the player returns to
				// this short greeting.
				endOrJump.Push(true);
				endOrJump.Push(false);
				textLine.Push("Vous êtes toujours là ?");
				textLine.Push("Votre chambre est comme vous l'avez laissée.");
				
				choices.Push("D'accord, merci");
				choices.Push("Huh ? La location dure combien de temps ?");
				
				textLineEn.Push("Still here?");
				textLineEn.Push("Your room is as you left it.");
				
				choicesEn.Push("Fine, thank you");
				choicesEn.Push("Huh? How long is the rental?!");
				
				scriptNPCDial.GetText(textLine, textLineEn);
				scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);
			break;
			
			case 12:
				endOrJump.Push(false);
				textLine.Push("Hé bien, les gens paient pour la nuit.");
				textLine.Push("Le commerce n'est pas évident avec cette malédiction évidemment...");
				
				choices.Push("Malédiction ?");
				
				
				textLineEn.Push("Well, customers pay for the night.");
				textLineEn.Push("Of course, it's hard to make a living with the curse and all...");
				
				choicesEn.Push("A curse?!");
				
				scriptNPCDial.GetText(textLine, textLineEn);
				scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);
			break;
			
			case 13:
				endOrJump.Push(false);
				// Flags are reversed from blocs 10, 11 and 15: here choice 0 jumps to 14 and
				// choice 1 ends.
				endOrJump.Push(true);
				textLine.Push("Il fait toujours nuit dans cette région.");
				textLine.Push("C'est mauvais pour les affaires...");
				
				choices.Push("Pourquoi ne pas faire payer à l'heure plutôt qu'à la nuit ?");
				choices.Push("C'est pas de chance, allez, salut !");
				
				
				textLineEn.Push("The night is eternal in those woods.");
				textLineEn.Push("It's bad for business...");
				
				choicesEn.Push("Why don't you charge per hour instead of charging per night?");
				choicesEn.Push("Too bad. Bye!");
				
				scriptNPCDial.GetText(textLine, textLineEn);
				scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);
			break;
			
			case 14:
				// Bloc 14 has a single choice that ends the talk on bloc 11.
				endOrJump.Push(true); 
				textLine.Push("Hey ! Mais c'est une super idée !");
				textLine.Push("...Oh ! Mais il faudrait que je change mes brochures alors. Pff... Ça vaut pas la peine.");
				
				choices.Push("Heu...");
				
				
				textLineEn.Push("Hey! It's a great idea!");
				textLineEn.Push("...Oh. Then I'd have to change my leaflets. Pfft... It's not worth it.");
				
				choicesEn.Push("Huh...");
				
				scriptNPCDial.GetText(textLine, textLineEn);
				scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);
			break;
			
			case 15:
				endOrJump.Push(true);
				endOrJump.Push(false);
				textLine.Push("D'accord.");
				textLine.Push("Votre chambre reste ouverte si jamais.");
				
				choices.Push("Au revoir");
				choices.Push("Huh ? La location dure combien de temps ?");
				
				textLineEn.Push("Alright.");
				textLineEn.Push("Your room is still available and paid for if you ever need it.");
				
				choicesEn.Push("Bye!");
				choicesEn.Push("Huh? How long is the rental?!");
				
				scriptNPCDial.GetText(textLine, textLineEn);
				scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);
			break;
			
		}//switch
		// Emptying the arrays after the hand-off stops the next bloc from adding to this bloc's
		// lines.
		ClearArrays();
	}
	
	//------------------------------------------
	
	public virtual void GetReply(int choixFait){
		// The choixFait parameter hides the field of the same name. GetReply uses Switches and
		// Inventaire as they are, so it relies on GetText having fetched them.
		switch (scriptNPCDial.blocDisplayed){
			
			
			case 0:
				ClearArrays();
				
				if(choixFait == 0){
					// The first answer sets this switch before the chain goes on.
					Switches.AddSwitch("canLeaveFirstTavern");
					Jump(1);
				}
			break;
			
			case 1:
				ClearArrays();
				if(choixFait == 0){
					Jump(2);
				}
			break;
			
			case 2:
				ClearArrays();
				if (choixFait == 0) Jump(3);
			break;
			
			case 3:
				ClearArrays();
				if (choixFait == 0) Jump(4);
			break;
			
			case 4:
				ClearArrays();
				if (choixFait == 0) Jump(5);
			break;
			
			case 5:
				ClearArrays();
				if (choixFait == 0) Jump(6);
			break;
			
			case 6:
				ClearArrays();
				if (choixFait == 0){
					// Adds the quest once the directions have been heard in full, on leaving bloc
					// 6.
					Switches.Quest("Add", "[Quest]BourgLePif");
					Jump(7);
				}
			break;
			
			case 7:
				ClearArrays();
				if (choixFait == 0){
					// The angry face shows as bloc 8 opens, where the innkeeper asks for payment.
					SetEmotion("angry", false, 3);
					Jump(8);
				}
			break;
			
			case 8:
				ClearArrays();
				if (choixFait == 0){
					SetEmotion("happy", false, 3);
					// Refusing still makes the innkeeper happy and goes to bloc 10, which opens on
					// a joke.
					Jump(10);
				}
				
				// Gold is checked again here because it may have changed since the choices were
				// built. With 2 or more gold, 2 are removed and bloc 9 follows.
				if (choixFait == 1 && Inventaire.HasGold(2)){
					Inventaire.LoseGold(2);
					SetEmotion("happy", false, 3);
					Jump(9);
				}
				else if (choixFait == 1 && !Inventaire.HasGold(2))Jump(8);
			break;
			
			case 9:
				ClearArrays();
				// After paying, bloc 9 leads to bloc 15, which has the same exits as bloc 10.
				if (choixFait == 0)Jump(15);
			break;
			
			case 10:
				ClearArrays();
				// Ending on 11 makes the next conversation open on the short greeting.
				if (choixFait == 0)End(11);
				if (choixFait == 1)Jump(12);
			break;
			
			case 11:
				ClearArrays();
				if (choixFait == 0)End(11);
				if (choixFait == 1)Jump(12);
			break;
			
			case 12:
				ClearArrays();
				// Bloc 12 leads to the curse bloc 13, whose two choices go different ways.
				if (choixFait == 0)Jump(13);
			break;
			
			case 13:
				ClearArrays();
				if (choixFait == 0){
					// The sad face goes with the innkeeper's reply in bloc 14.
					SetEmotion("sad", false, 3);
					Jump(14);
				}
				if (choixFait == 1)End(11);
			break;
			
			case 14:
				ClearArrays();
				if (choixFait == 0)End(11);
			break;
			
			case 15:
				ClearArrays();
				if (choixFait == 0)End(11);
				if (choixFait == 1)Jump(12);
			break;
		}//switch
	}
	
	
	public virtual void ClearArrays(){
		choices = new Array();
		choicesEn = new Array();
		endOrJump = new Array();
		textLine = new Array();
		textLineEn = new Array();
	}
	
	
	public virtual void Jump(int nextHop){
		// The bloc has to be set before GetText, since GetText switches on it.
		scriptNPCDial.blocDisplayed = nextHop;
		GetText();
	}
	
	public virtual void End(int nextHop){
		// The dialog is hidden and only the starting bloc for the next talk is stored; no text is
		// built until GetText is called again.
		scriptNPCDial.Display(false);
		scriptNPCDial.blocDisplayed = nextHop;
		ClearArrays();
	}
	
	
	
	public virtual void Main () {}
}
