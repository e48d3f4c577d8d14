/*
 * Runs a branching, two-language conversation for one NPC. NPCDialog holds the current bloc
 * number; GetText builds the French and English lines and the player choices for that bloc and
 * hands them to NPCDialog, and GetReply takes the chosen index, applies its effects and moves on.
 * Jump sets the next bloc and rebuilds the text at once, while End hides the dialog and sets the
 * bloc a later conversation opens on. Blocs run 0, 1, 2, and blocs 2 and 3 offer a second choice
 * only while the player holds Vetement_caleconTuk, which leads to 4 and a closing bloc 5.
 */
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
[AddComponentMenu("Scripts/- Dialogues/SORCERER_AmoureuxBuissons")]
public class SORCERER_AmoureuxBuissons : MonoBehaviour {
	
	/// <summary>
	/// Switches and Inventaire belong to the player object, not this NPC, and are filled lazily by
	/// GetPlayer.
	/// </summary>
	private Switches Switches;
	private NPCDialog scriptNPCDial;
	private Emotions sEmotions;
	private NPC scriptNPC;
	private Stats sStats;
	private Inventory Inventaire;
	
	/// <summary>
	/// French and English arrays are filled in parallel, so index i in one language matches index i
	/// in the other.
	/// </summary>
	private Array textLine = new Array();
	private Array textLineEn = new Array();
	private int choixFait;
	public int numberOfChoicesMax = 4;
	private Array choices = new Array();
	private Array choicesEn = new Array();
	/// <summary>
	/// Holds one flag per choice, in choice order; in every bloc, true marks a choice whose reply
	/// calls End and false one whose reply calls Jump.
	/// </summary>
	private Array endOrJump = new Array();
	/// <summary>
	/// Start sets this only in the editor, so while it is null in the editor, Update reruns Start
	/// to rebuild the component references.
	/// </summary>
	private Array arrRefresh;
	
	//------------------------------------------
	
	public virtual void Start () {
		scriptNPCDial = (NPCDialog)GetComponent(typeof(NPCDialog));
		sEmotions = (Emotions)GetComponent(typeof(Emotions));
		// Registers this script with NPCDialog as its dialogue source.
		scriptNPCDial.sDialogue = this;
		scriptNPC = (NPC)GetComponent(typeof(NPC));
		sStats = (Stats)GetComponent(typeof(Stats));
		if(Application.isEditor){arrRefresh = new Array();}
	}
	
	public virtual void Update () {
		if(Application.isEditor && arrRefresh == null){Start();}
	}
	
	public virtual void SetEmotion(float wait, string nameR, bool setAsDefault, float timeBeforeRevertR){
		// If there is no Emotions component, a message is printed and the emotion is skipped
		// instead of the call failing.
		if(!sEmotions){print(name + " n'a pas de script Emotions.js"); return;}
		StartCoroutine(sEmotions.SetEmotion(wait, nameR, setAsDefault, timeBeforeRevertR));
	}
	
	public virtual void SetEmotion(string nameR, bool setAsDefault, float timeBeforeRevertR){
		if(!sEmotions){print(name + " n'a pas de script Emotions.js"); return;}
		sEmotions.SetEmotion(nameR, setAsDefault, timeBeforeRevertR);
	}
	
	//------------------------------------------ On récupère ces deux scipts pour savoir comment lire les variables
	
	public virtual void GetPlayer()  {
		// Switches is looked up by type name as a string and Inventory by type; both come from the
		// object tagged Player.
		GameObject Player = GameObject.FindGameObjectWithTag("Player");
		Switches = (Switches)Player.GetComponent("Switches");
		Inventaire = (Inventory)Player.GetComponent(typeof(Inventory));
	}
	
	
	//------------------------------------------	GetText
	
	public virtual void GetText() {
		// GetReply uses Switches and Inventaire without fetching them, so it relies on this lazy
		// fetch having run for the bloc on screen.
		if(!Switches || !Inventaire)GetPlayer();
		
		switch (scriptNPCDial.blocDisplayed){
			
			case 0:
				endOrJump.Push(false);
				textLine.Push("* Un jeune homme surgit du buisson * Ouah !");
				textLine.Push("Tu m'as fait peur !");
				choices.Push("AHHH ! Toi aussi ! Qu'est-ce que tu fais là-dedans ?!");
				
				textLineEn.Push("*A young man emerges from the bush* WAAAH!");
				textLineEn.Push("You scared me!");
				choicesEn.Push("By the Myrne! You too! What are you doing in there?!");
				
				scriptNPCDial.GetText(textLine, textLineEn);
				scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);
			break;
			
			case 1:
				endOrJump.Push(false);
				textLine.Push("* Soupire * Ça fait des jours que je cherche... heu... un truc.");
				textLine.Push("J'ai perdu un de mes vêtements dans un buisson l'autre jour, je sais plus trop où.");
				choices.Push("Qu'est-ce que tu faisais dans un buisson ?");
				
				textLineEn.Push("*Sigh* I've been looking for... something... for days!");
				textLineEn.Push("I lost some cloth in a bush the other day, can't find it back.");
				choicesEn.Push("How did this happen?");
				
				scriptNPCDial.GetText(textLine, textLineEn);
				scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);
			break;
			
			case 2:
				endOrJump.Push(true);
				endOrJump.Push(false);
				textLine.Push("Hum...");
				textLine.Push("J'ai pas très envie d'en parler... Mais ça valait le coup!");
				
				choices.Push("Je vois... Bonne recherche alors !");
				
				// A single space keeps the choice arrays the same length as endOrJump when the
				// item is missing, so choice index 1 still lines up with its flag.
				if(Inventaire.CountItems("Vetement_caleconTuk") >= 1)choices.Push("J'ai trouvé ce caleçon à ton nom dans un buisson");
				else choices.Push(" ");
				
				textLineEn.Push("Erm...");
				textLineEn.Push("I don't want to talk about it... It was worth it, though!");
				
				choicesEn.Push("I see... Good luck in your search!");
				if(Inventaire.CountItems("Vetement_caleconTuk") >= 1)choicesEn.Push("I found those underpants in a bush. Your name is on the label");
				else choicesEn.Push(" ");
				
				scriptNPCDial.GetText(textLine, textLineEn);
				scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);
			break;
			
			case 3:
				endOrJump.Push(true);
				endOrJump.Push(false);
				textLine.Push("Pfff...");
				textLine.Push("J'espère que personne ne me l'a piqué...");
				
				choices.Push("...");
				
				if(Inventaire.CountItems("Vetement_caleconTuk") >= 1)choices.Push("J'ai trouvé ce caleçon à ton nom dans un buisson");
				else choices.Push(" ");
				
				textLineEn.Push("*Sigh*");
				textLineEn.Push("I hope nobody stole it...");
				
				choicesEn.Push("...");
				if(Inventaire.CountItems("Vetement_caleconTuk") >= 1)choicesEn.Push("I found those underpants in a bush. Your name is on the label");
				else choicesEn.Push(" ");
				
				scriptNPCDial.GetText(textLine, textLineEn);
				scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);
			break;
			
			case 4:
				endOrJump.Push(true); 
				textLine.Push("Oh ! Mais oui, je l'avais pas du tout perdu ici en fait !");
				textLine.Push("* A lui-même * Ça devait être avec Yun alors, et pas avec Bayt ou Ilda...");
				choices.Push("Bon, on se voit plus tard, peut-être");
				
				
				textLineEn.Push("Oh right! I didn't lost it here!");
				textLineEn.Push("* To himself * It must have been with Yun then, not Bayt or Ilda...");
				choicesEn.Push("Well, see you later... maybe");
				
				scriptNPCDial.GetText(textLine, textLineEn);
				scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);
			break;
			
			case 5:
				endOrJump.Push(true); 
				textLine.Push("* A lui-même * Ou alors c'était pas Yun ?");
				textLine.Push("Rahh, je sais plus...");
				
				choices.Push("Bon, on se voit plus tard, peut-être");
				
				
				textLineEn.Push("* To himself * Was it really Yun, though?");
				textLineEn.Push("Damn, I can't remember...");
				
				choicesEn.Push("Well, see you later... maybe");
				
				scriptNPCDial.GetText(textLine, textLineEn);
				scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);
			break;
			
		}//switch
		// Clearing after handing off leaves the arrays empty for the next bloc, since every case
		// only pushes.
		ClearArrays();
	}
	
	//------------------------------------------
	
	public virtual void GetReply(int choixFait){
		// The parameter hides the choixFait field, so only the passed index is used. Each case
		// clears the arrays before it jumps or ends.
		switch (scriptNPCDial.blocDisplayed){
			
			
			case 0:
				ClearArrays();
				
				if(choixFait == 0){
					// Sets this switch the first time the player answers the opening line.
					Switches.AddSwitch("amoureuxBuissonTrouve");
					SetEmotion("sad", false,3);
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
				if(choixFait == 0){
					End(3);
				}
				if(choixFait == 1 && Inventaire.CountItems("Vetement_caleconTuk") >= 1){
					Jump(4);
				}
				else if(choixFait == 1 && Inventaire.CountItems("Vetement_caleconTuk") < 1){
					Jump(2);
				}
			break;
			
			case 3:
				ClearArrays();
				if(choixFait == 0){
					End(3);
				}
				if(choixFait == 1 && Inventaire.CountItems("Vetement_caleconTuk") >= 1){
					Jump(4);
				}
				else if(choixFait == 1 && Inventaire.CountItems("Vetement_caleconTuk") < 1){
					Jump(3);
				}
			break;
			
			case 4:
				ClearArrays();
				if(choixFait == 0){
					// The player's Stats is fetched here, because sStats holds this NPC's own
					// Stats; the player gains 5 XP once, on leaving bloc 4.
					var sStat = (Stats)GameObject.FindGameObjectWithTag("Player").GetComponent(typeof(Stats));
					sStat.GetXP(5);
					// Bloc 5 also ends on 5, so every later conversation repeats that closing
					// bloc.
					End(5);
				}
			break;
			
			case 5:
				ClearArrays();
				if(choixFait == 0){
					End(5);
				}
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
		// Setting the bloc before GetText matters, because GetText reads blocDisplayed to choose
		// what to build.
		scriptNPCDial.blocDisplayed = nextHop;
		GetText();
	}
	
	public virtual void End(int nextHop){
		// Hides the dialog, then stores the bloc the next conversation will start from, without
		// building its text.
		scriptNPCDial.Display(false);
		scriptNPCDial.blocDisplayed = nextHop;
		ClearArrays();
	}
	
	
	
	public virtual void Main () {}
}
