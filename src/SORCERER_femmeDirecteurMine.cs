/*
 * Drives one NPC's branching conversation as numbered blocks, with the current block number stored
 * in the NPCDialog component's blocDisplayed. GetText builds the French and English lines and
 * choices for the current block, plus one end flag per choice, and hands them to NPCDialog before
 * resetting its own arrays. GetReply receives the picked choice index for that same block and may
 * set an emotion, quest state or item action. It then either Jumps, which shows another block at
 * once, or Ends, which hides the dialog and stores the block to open with next time. Player
 * components are looked up lazily when GetText first runs.
 */
using System;
using UnityEngine;
using Array = UnityScript.Lang.Array;

[System.Serializable]
[AddComponentMenu("Scripts/- Dialogues/SORCERER_femmeDirecteurMine")]
public class SORCERER_femmeDirecteurMine : MonoBehaviour {
	/// <summary>
	/// Switches and Inventaire come from the Player object through GetPlayer; the other references
	/// come from this object in Start.
	/// </summary>
	private Switches Switches;
	private NPCDialog scriptNPCDial;
	private Emotions sEmotions;
	private NPC scriptNPC;
	private Stats sStats;
	
	private Inventory Inventaire;
	
	/// <summary>
	/// French and English lines for one block, in matching order; they only live between a GetText
	/// call and the ClearArrays that follows it.
	/// </summary>
	private Array textLine = new Array();
	private Array textLineEn = new Array();
	
	private int choixFait = 0;
	public int numberOfChoicesMax = 4;
	/// <summary>
	/// One entry per selectable reply; an entry's position is the choixFait value GetReply later
	/// receives for that block.
	/// </summary>
	private Array choices = new Array();
	private Array choicesEn = new Array();
	
	/// <summary>
	/// One bool per choice, true exactly where GetReply calls End for that index (blocks 11, 15,
	/// 16, 17 and choice 0 of block 12), false where it Jumps.
	/// </summary>
	private Array endOrJump = new Array();
	
	/// <summary>
	/// Used only as a marker: Start sets it when running in the editor, and Update re-runs Start
	/// while it is null.
	/// </summary>
	private Array arrRefresh;
	
	public virtual void Start(){
		scriptNPCDial = (NPCDialog) GetComponent(typeof(NPCDialog));
		sEmotions = (Emotions) GetComponent(typeof(Emotions));
		// Registers this component as NPCDialog's sDialogue; the current block number is kept on
		// NPCDialog, not here.
		scriptNPCDial.sDialogue = this;
		scriptNPC = (NPC) GetComponent(typeof(NPC));
		sStats = (Stats) GetComponent(typeof(Stats));
		if (Application.isEditor) arrRefresh = new Array();
	}
	
	/// <summary>
	/// In the editor Start sets arrRefresh, so finding it null here re-runs Start to rebuild the
	/// component references; outside the editor this does nothing.
	/// </summary>
	public virtual void Update(){ if (Application.isEditor && arrRefresh==null) Start();}
	
	/// <summary>
	/// Coroutine variant: passes wait through to the Emotions coroutine and runs it on this
	/// component; without an Emotions component it only prints a message.
	/// </summary>
	public virtual void SetEmotion(float wait, String nameR, bool setAsDefault, float timeBeforeRevertR){
		if (!sEmotions){
			print(name + " n'a pas de script Emotions.js");
			return;
		}
		StartCoroutine(sEmotions.SetEmotion(wait, nameR, setAsDefault, timeBeforeRevertR));
	}
	
	/// <summary>
	/// Immediate variant used by the dialogue, always with setAsDefault false and timeBeforeRevertR
	/// 3 in this file.
	/// </summary>
	public virtual void SetEmotion(String nameR, bool setAsDefault, float timeBeforeRevertR){
		if (!sEmotions){
			print(name + " n'a pas de script Emotions.js");
			return;
		}
		sEmotions.SetEmotion(nameR, setAsDefault, timeBeforeRevertR);
	}
	
	/// <summary>
	/// Expects an object tagged Player to exist; Switches is fetched by type name string,
	/// Inventaire by type.
	/// </summary>
	public virtual void GetPlayer(){
		var go = GameObject.FindGameObjectWithTag("Player");
		Switches = (Switches) go.GetComponent("Switches");
		Inventaire = (Inventory) go.GetComponent(typeof(Inventory));
	}
	
	public virtual void GetText(){
		// The lookup runs only when either reference is missing, so the Player search normally
		// happens once; GetReply uses both without checking, so it depends on GetText having run
		// first.
		if (!Switches || !Inventaire){
			GetPlayer();		
		}
		// Each case pushes the French entries, then the English ones, then hands text and choices
		// to NPCDialog. For example, block 0 yields two lines, one choice and endOrJump [false];
		// picking choice 0 makes GetReply Jump(1), which builds and shows block 1 immediately.
		switch (scriptNPCDial.blocDisplayed) {
			case 0:
				endOrJump.Push(false);
					textLine.Push("Oh ! Bonjouuuur !");
					textLine.Push("C'est rare de voir des gens dans ce village.");
					SetEmotion("happy", false, 3);
					choices.Push("Le seul accès est une mine hantée il faut dire...");
				
					textLineEn.Push("Oh! Helloo!");
					textLineEn.Push("It's so rare to see new people in this village.");
					SetEmotion("happy", false, 3);
					choicesEn.Push("Well, since the only access is an haunted mine...");
					scriptNPCDial.GetText(textLine, textLineEn);
					scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);
			break;
			case 1:
				endOrJump.Push(false);
					textLine.Push("En T ? Non, non, pas du tout, elle est plutot en forme de H.");
					textLine.Push("Si tu veux j'ai les plans à l'étage. Je m'occupe des archives de l'exploitation.");
					choices.Push("En H ? Ils datent de quand ces plans ?");
				
					textLineEn.Push("On T? Oh no, no. The mine is more shaped like a H.");
					textLineEn.Push("I've got a map upstairs if you want. I'm in charge of the mine's archives.");
					choicesEn.Push("H shaped? How old is this map?");
					scriptNPCDial.GetText(textLine, textLineEn);
					scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);
			break;
			case 2:
				endOrJump.Push(false);
					textLine.Push("Hmmm, voyons... Heuuu...");
					textLine.Push("Ils ont quelques années je pense, c'est vrai que la mine a pu pas mal changer.");
					choices.Push("Comment ça ? Tu ne sors jamais du village ?");
				
					textLineEn.Push("Erm, let's see... 1... 2... 3...");
					textLineEn.Push("A few years old I think. Maybe the mine changed a little since then.");
					choicesEn.Push("You don't know? Don't you ever go outside of the village?");
					scriptNPCDial.GetText(textLine, textLineEn);
					scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);
			break;
			case 3:
				endOrJump.Push(false);
					textLine.Push("Plus depuis un moment, non.");
					textLine.Push("Un marchand ambulant passe de temps en temps, il nous vend tout ce dont on a besoin.");
					choices.Push("Et il passe chaque fois par cette mine ?!");
				
					textLineEn.Push("It's been a while, yes.");
					textLineEn.Push("A traveling merchant comes from time to time, he sells us all the stuff we need.");
					choicesEn.Push("And he always goes through this mine?");
					scriptNPCDial.GetText(textLine, textLineEn);
					scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);
			break;
			case 4:
				endOrJump.Push(false);
					textLine.Push("Je ne pense pas, non. Il utilise un gros grimoire magique pour voyager.");
					textLine.Push("C'est aussi avec ça qu'il crée sa marchandise. Il doit faire de sacrés profits !");
					choices.Push("...Je peux te poser une question ?");
				
					textLineEn.Push("I don't think so. He's using some kind of magic book to travel.");
					textLineEn.Push("He also uses it to create his merchandise. He must be making quite a lot of profit!");
					choicesEn.Push("Erm. Can I ask you something?");
					scriptNPCDial.GetText(textLine, textLineEn);
					scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);
			break;
			case 5:
				endOrJump.Push(false);
					textLine.Push("Bien sûr mon lapin.");
					textLine.Push("Qu'est-ce que tu veux savoir ?");
					choices.Push("Tu travailles pour la mine, mais tu n'y mets jamais les pieds ?");
				
					textLineEn.Push("Of course.");
					textLineEn.Push("What is it, sweetheart?");
					choicesEn.Push("You're working in the mine, but somehow never go in there?");
					scriptNPCDial.GetText(textLine, textLineEn);
					scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);
			break;
			case 6:
				endOrJump.Push(false);
					textLine.Push("Moi ? Ah non pas du tout, c'est mon mari qui y travaille.");
					textLine.Push("Il est directeur de l'exploitation ! Moi je m'occupe juste de l'archivage de documents.");
					choices.Push("Mais la mine est abandonnée!");
				
					textLineEn.Push("Me? Oh no. My husband is working there.");
					textLineEn.Push("He's the director of the operations! I only take care of the archives.");
					choicesEn.Push("But the mine is abandoned!");
					scriptNPCDial.GetText(textLine, textLineEn);
					scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);
			break;
			case 7:
				endOrJump.Push(false);
					textLine.Push("Hein ? Qu'est-ce que tu racontes là ?");
					textLine.Push("Bien-sûr que non.");
					choices.Push("Elle est envahie de morts-vivants...");
				
					textLineEn.Push("What? Of course not.");
					textLineEn.Push("What are you talking about?");
					choicesEn.Push("It's full of undeads");
					scriptNPCDial.GetText(textLine, textLineEn);
					scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);
			break;
			case 8:
				endOrJump.Push(false);
					textLine.Push("C'est impossible !");
					textLine.Push("Je te dis que mon mari travaille dans cette mine.");
					choices.Push("Et tu le vois souvent ?");
				
					textLineEn.Push("Impossible!");
					textLineEn.Push("I told you, my husband is working there.");
					choicesEn.Push("Do you see him often?");
					scriptNPCDial.GetText(textLine, textLineEn);
					scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);
			break;
			case 9:
				endOrJump.Push(false);
					textLine.Push("Oui, oui, là je l'attends pour souper. Il est un peu en retard aujourd'hui, ça va faire...");
					textLine.Push("* Elle compte sur ses doigts... pendant longtemps... * 43 257 heures ?! Oh non !");
					choices.Push("Hé oui, je l'avais dit");
				
					textLineEn.Push("Oh yes. Actually, I'm currently waiting for him. Supper is ready and he's late.");
					textLineEn.Push("*Counting on her fingers... a long time* He's 43 257 hours late?! Oh noes!");
					choicesEn.Push("So, do you believe me now?");
					scriptNPCDial.GetText(textLine, textLineEn);
					scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);
			break;
			case 10:
				endOrJump.Push(false);
					textLine.Push("Il doit être affamé !");
					textLine.Push("Oh s'il te plait, rends-moi service et apporte-lui son goûter.");
					choices.Push("Mais !");
				
					textLineEn.Push("He must be starving!");
					textLineEn.Push("Oh please. Bring him some sandwiches.");
					choicesEn.Push("But!");
					scriptNPCDial.GetText(textLine, textLineEn);
					scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);
			break;
			case 11:
				// The only choice here ends the talk: GetReply adds the quest, calls CreateChoice
				// twice on InstantiateItem and Ends at block 12, so the next conversation opens on
				// the reminder block.
				endOrJump.Push(true);
					textLine.Push("Merci mon chou.");
					textLine.Push("Allez, voilà la clé et maintenant du balais !");
					choices.Push("Pfff...");
				
					textLineEn.Push("Thanks love.");
					textLineEn.Push("Here, take the key, and now, fly you fool.");
					choicesEn.Push("*Sigh*");
					scriptNPCDial.GetText(textLine, textLineEn);
					scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);
			break;
			case 12:
				// Two flags for two choices: choice 0 ends and keeps block 12 for next time, while
				// choice 1 continues toward the journal branch.
				endOrJump.Push(true);
				endOrJump.Push(false);
					textLine.Push("Hé bin alors ?");
					textLine.Push("Tu as apporté son goûter à mon mari, dans la mine ?");
					choices.Push("J'y vais, j'y vais...");
					// HasItem returning -1 means the journal isn't held; a single-space
					// placeholder is then pushed so choices still has two entries aligned with
					// endOrJump and the English list.
					if (Inventaire.HasItem("JournalMineCristaux2") != -1) choices.Push("[Montrer le journal de la mine] J'ai la preuve que la mine est hantée");
						else choices.Push(" ");
				
					textLineEn.Push("So?");
					textLineEn.Push("Did you bring his meal to my husband?");
					choicesEn.Push("On my way!");
					if (Inventaire.HasItem("JournalMineCristaux2") != -1) choicesEn.Push("[Show her the mine's log] I've got evidences, the mine IS haunted!");
						else choicesEn.Push(" ");
					scriptNPCDial.GetText(textLine, textLineEn);
					scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);
			break;
			case 13:
				endOrJump.Push(false);
					textLine.Push("* Elle lit le journal avec curiosité *");
					textLine.Push("...");
					choices.Push("Je suis désolé...");
				
					textLineEn.Push("*She reads it with curiosity*");
					textLineEn.Push("...");
					choicesEn.Push("I'm sorry");
					scriptNPCDial.GetText(textLine, textLineEn);
					scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);
			break;
			case 14:
				endOrJump.Push(false);
				// Both replies continue, to block 15 or 16, so both flags are false.
				endOrJump.Push(false);
					textLine.Push("Mais... Tu lui as apporté son goûter ?");
					textLine.Push("Il doit être affamé avec toutes ces histoires de morts-vivants !");
					choices.Push("Pfff, j'abandonne");
					choices.Push("[Mentir] Oui, je lui ai apporté...");
				
					textLineEn.Push("But... Did you bring him some food?");
					textLineEn.Push("He must be starving with all those zombies around!");
					choicesEn.Push("*Sigh* I QUIT!");
					choicesEn.Push("[Lie] Of course I did...");
					scriptNPCDial.GetText(textLine, textLineEn);
					scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);
			break;
			case 15:
				endOrJump.Push(true);
					textLine.Push("Pffft ! Les aventuriers ne sont plus ce qu'ils étaient !");
					textLine.Push("Enfin, merci pour le journal, je vais l'archiver. Voilà pour ta peine.");
					choices.Push("Merci");
				
					textLineEn.Push("*Sigh* Adventurers used to be usefull!");
					textLineEn.Push("Anyway, thanks for bringing me the book, I'll archive it. Take this for your trouble.");
					choicesEn.Push("Thanks");
					scriptNPCDial.GetText(textLine, textLineEn);
					scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);
			break;
			case 16:
				endOrJump.Push(true);
					textLine.Push("Parfait, ça devrait l'aider à gérer ce soucis à la mine. Voilà pour toi.");
					textLine.Push("J'espère qu'il ne rentrera pas trop tard.");
					choices.Push("Tu me fatigues... Au revoir !");
				
					textLineEn.Push("Great! That shoud really help him getting through the night. Take this for your trouble.");
					textLineEn.Push("I hope he won't get back home too late.");
					choicesEn.Push("You are so tiring... Goodbye!");
					scriptNPCDial.GetText(textLine, textLineEn);
					scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);
			break;
			case 17:
				endOrJump.Push(true);
					textLine.Push("Vivement que mon mari rentre.");
					textLine.Push("Je n'arrête pas de lui dire qu'il travaille beaucoups trop, ça va finir par le tuer.");
					choices.Push("Pfff...");
				
					textLineEn.Push("I can't wait for my husband to come home.");
					textLineEn.Push("I keep telling him he works too much, it will kill him one day.");
					choicesEn.Push("*Sigh*");
					scriptNPCDial.GetText(textLine, textLineEn);
					scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);
			break;
		}
		
		// Fresh arrays are assigned rather than emptied, so the arrays just passed to NPCDialog
		// are left untouched and the next block starts from empty lists.
		ClearArrays();
	}
	
	/// <summary>
	/// choixFait indexes the choices GetText built for the same blocDisplayed; an index a case
	/// doesn't handle leaves the block unchanged. Each case clears the arrays first, so the GetText
	/// triggered by a Jump starts from empty lists.
	/// </summary>
	public virtual void GetReply(int choixFait){
		switch (scriptNPCDial.blocDisplayed) {
			case 0:
				ClearArrays();
				if (choixFait == 0) Jump(1);
			break;
			case 1:
				ClearArrays();
				if (choixFait == 0) Jump(2);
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
				if (choixFait == 0) Jump(7);
			break;
			case 7:
				ClearArrays();
				if (choixFait == 0) Jump(8);
			break;
			case 8:
				ClearArrays();
				if (choixFait == 0) {
					// The sad emotion is set before Jump, so it is already applied when block 9 is
					// built.
					SetEmotion("sad", false, 3);
					Jump(9);
				}
			break;
			case 9:
				ClearArrays();
				if (choixFait == 0) Jump(10);
			break;
			case 10:
				ClearArrays();
				if (choixFait == 0) {
					SetEmotion("happy", false, 3);
					Jump(11);
				}
			break;
			case 11:
				ClearArrays();
				if (choixFait == 0) {
					// Accepting the errand records the quest and calls CreateChoice with indices 0
					// and 1 on InstantiateItem; block 14 later calls DoThemAll on the same
					// component.
					Switches.Quest("Add", "[Quest]directeurMine");
					(GetComponent(typeof(InstantiateItem)) as InstantiateItem).CreateChoice(0);
					(GetComponent(typeof(InstantiateItem)) as InstantiateItem).CreateChoice(1);
					SetEmotion("happy", false, 3);
					// Ending at 12 rather than moving forward means every later talk opens on the
					// reminder block until the journal branch is taken.
					End(12);
				}
			break;
			case 12:
				ClearArrays();
				// Choice 0 ends but stores 12 again, so the reminder repeats next time.
				if (choixFait == 0) End(12);
				// HasItem is checked again here rather than relying on the shown text, so the
				// inventory at reply time decides the branch.
				if (choixFait == 1 && Inventaire.HasItem("JournalMineCristaux2") != -1){
					SetEmotion("sad", false, 3);
					Jump(13);
				}					
				else if (choixFait == 1 && Inventaire.HasItem("JournalMineCristaux2") == -1) Jump(12);
			break;
			case 13:
				ClearArrays();
				if (choixFait == 0) Jump(14);
			break;
			case 14:
				ClearArrays();
				if (choixFait == 0) {
					(GetComponent(typeof(InstantiateItem)) as InstantiateItem).DoThemAll();
					Jump(15);
				}
				if (choixFait == 1){
					(GetComponent(typeof(InstantiateItem)) as InstantiateItem).DoThemAll();
					SetEmotion("happy", false, 3);
					Jump(16);
				}
			break;
			case 15:
				ClearArrays();
				if (choixFait == 0) {
					// Blocks 15 and 16 both mark the quest succeeded and park the talk at 17,
					// whose only reply Ends at 17 again, so later talks keep showing the closing
					// lines.
					Switches.Quest("Succeed", "[Quest]directeurMine");
					End(17);
				}
			break;
			case 16:
				ClearArrays();
				if (choixFait == 0) {
					Switches.Quest("Succeed", "[Quest]directeurMine");
					End(17);
				}
			break;
			case 17:
				ClearArrays();
				if (choixFait == 0) End(17);
			break;
		}
	}
	
	/// <summary>
	/// Replaces all five per-block lists. It runs at the start of each GetReply case, after each
	/// GetText, and inside End.
	/// </summary>
	public virtual void ClearArrays(){
		choices = new Array();
		choicesEn = new Array();
		endOrJump = new Array();
		textLine = new Array();
		textLineEn = new Array();
	}
	
	/// <summary>
	/// Stores the next block and builds it immediately, so the dialog stays open and shows the new
	/// block straight after the reply.
	/// </summary>
	public virtual void Jump(int nextHop){
		scriptNPCDial.blocDisplayed = nextHop;
		GetText();
	}
	
	/// <summary>
	/// Hides the dialog and stores nextHop without building it, so that block is only shown the
	/// next time GetText runs for this NPC.
	/// </summary>
	public virtual void End(int nextHop){
		scriptNPCDial.Display(false);
		scriptNPCDial.blocDisplayed = nextHop;
		ClearArrays();
	}
}
