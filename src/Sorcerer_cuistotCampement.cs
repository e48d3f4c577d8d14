/*
 * Runs one NPC's branching conversation as numbered blocks, with the current block held in the
 * sibling NPCDialog's blocDisplayed. GetText turns that number into French and English lines,
 * choices and end flags, and passes them to NPCDialog. GetReply takes the picked choice index and
 * either moves on with Jump, which rebuilds the text at once, or closes with End, which also
 * stores the block the next conversation opens on. Blocks 0–5 form a first chat and 6–7 a repeat
 * chat. Blocks 8–11 are reached only while the player holds the cap item and the timmyEnquete
 * switch.
 */
using UnityEngine;

[System.Serializable]
[UnityEngine.AddComponentMenu("Scripts/- Dialogues/Sorcerer_cuistotCampement")]
public class Sorcerer_cuistotCampement : MonoBehaviour {

/// <summary>
/// Player-side Switches and Inventaire are not set in Start; GetPlayer fills them on the first
/// GetText that finds either one missing.
/// </summary>
private Switches Switches;
private NPCDialog scriptNPCDial;
private Emotions sEmotions;
private NPC scriptNPC;
private Stats sStats;
private Inventory Inventaire;
/// <summary>
/// Per-block buffers filled by GetText: textLine and textLineEn carry the French and English lines,
/// and choices and choicesEn the option labels, in matching order.
/// </summary>
private UnityScript.Lang.Array textLine = new UnityScript.Lang.Array();
private UnityScript.Lang.Array textLineEn = new UnityScript.Lang.Array();
private int choixFait;
public  int numberOfChoicesMax = 4;
private UnityScript.Lang.Array choices = new UnityScript.Lang.Array();
private UnityScript.Lang.Array choicesEn = new UnityScript.Lang.Array();
/// <summary>
/// One bool per choice, at the same index as choices: true where GetReply answers that choice with
/// End (block 5, block 7 option 0, block 11), false where it jumps on.
/// </summary>
private UnityScript.Lang.Array endOrJump = new UnityScript.Lang.Array();
/// <summary>
/// Only ever assigned by Start, and only in the editor, so in the editor a null value tells Update
/// that Start's cached references need rebuilding.
/// </summary>
private UnityScript.Lang.Array arrRefresh;

public void Start () {
	scriptNPCDial = (NPCDialog) GetComponent(typeof(NPCDialog));
	sEmotions = (Emotions) GetComponent(typeof (Emotions));
	// Requires an NPCDialog on the same GameObject, since the lookup result is dereferenced
	// straight away.
	scriptNPCDial.sDialogue = this;
	
	scriptNPC = (NPC) GetComponent(typeof (NPC));
	sStats = (Stats) GetComponent(typeof (Stats));
	if (Application.isEditor) arrRefresh = new UnityScript.Lang.Array();	
}

public void Update () {
	// In the editor, reruns Start while arrRefresh is null, which re-caches the components; in a
	// build arrRefresh is never set and this check never calls Start.
	if (Application.isEditor && arrRefresh == null) Start();
}

/// <summary>
/// Delayed overload: runs Emotions.SetEmotion as a coroutine so the change can wait; like the other
/// overload, it only prints the object's name when no Emotions component was found.
/// </summary>
public void SetEmotion (float wait, string nameR, bool setAsDefault, float timeBeforeRevertR) {
	if (!sEmotions) print(name + " n'a pas de script Emotions.js");
	else StartCoroutine(sEmotions.SetEmotion (wait, nameR, setAsDefault, timeBeforeRevertR));
}

public void SetEmotion (string nameR, bool setAsDefault, float timeBeforeRevertR) {
	if (!sEmotions) print(name + " n'a pas de script Emotions.js");
	else sEmotions.SetEmotion (nameR, setAsDefault, timeBeforeRevertR);
}

/// <summary>
/// Finds the object tagged Player and caches its switches and inventory, which block 7 and GetReply
/// case 7 read.
/// </summary>
public void GetPlayer() {
	GameObject Player = GameObject.FindGameObjectWithTag("Player");
	Switches = (Switches) Player.GetComponent("Switches");
	Inventaire = (Inventory) Player.GetComponent(typeof (Inventory));	
}

// TEXT HERE
public void GetText () {
	// Uses Unity's component truthiness, so the lookup repeats on each GetText until both
	// components are found.
	if (!Switches || !Inventaire) GetPlayer();
	

	// Each branch builds one block in a fixed order: end flags, French lines and choices, then
	// English ones pushed in the same order so an index means the same entry in both languages,
	// then both sets go to NPCDialog.
	if (scriptNPCDial.blocDisplayed == 0) {
				endOrJump.Push(false);
				textLine.Push("Pouah ! Tu schlingues !");
				textLine.Push("T'approches pas trop de la bouffe, d'accord ?");
				choices.Push("C'est quoi que tu prépares ? Ça a l'air bon !");

 	textLineEn.Push("*Snif snif* By the Myrne! What's that smell?!");
 	textLineEn.Push("Stay away from the food, will ya?");
 	choicesEn.Push("What are you cooking? Looks delicious!");



		scriptNPCDial.GetText (textLine, textLineEn);
	    scriptNPCDial.GetChoices (choices, choicesEn, endOrJump);

	} else if (scriptNPCDial.blocDisplayed == 1) {
				endOrJump.Push(false);
				textLine.Push("Merci ! C'est du loup au miel et aux épices.");
				textLine.Push("On mange souvent du loup ici... à chaque repas en fait.");
				choices.Push("Ça sent bon en tout cas");

 	textLineEn.Push("Thanks! It's wolf with honey and spices.");
 	textLineEn.Push("We often eat wolf around here... At every meal to be honest...");
 	choicesEn.Push("Smells good, anyway");



		scriptNPCDial.GetText (textLine, textLineEn);
	    scriptNPCDial.GetChoices (choices, choicesEn, endOrJump);

	} else if (scriptNPCDial.blocDisplayed == 2) {
				endOrJump.Push(false);
				textLine.Push("Ouep.");
				textLine.Push("J'espère que ça sera meilleur que le rag-loûp de l'autre fois.");
				choices.Push("Hein ?");

 	textLineEn.Push("Yup.");
 	textLineEn.Push("I hope it will taste better than the stewolf from last time.");
 	choicesEn.Push("What?");



		scriptNPCDial.GetText (textLine, textLineEn);
	    scriptNPCDial.GetChoices (choices, choicesEn, endOrJump);

	} else if (scriptNPCDial.blocDisplayed == 3) {
				endOrJump.Push(false);
				textLine.Push("C'était bon mais la viande goûtait vraiment bizarre.");
				textLine.Push("Faut dire que la carcasse du loup était étrange aussi...");
				choices.Push("Ah ?");

 	textLineEn.Push("The taste was alright, I guess, but something was wrong.");
 	textLineEn.Push("I must admit that the wolf's carcass was strange too...");
 	choicesEn.Push("Huh?");



		scriptNPCDial.GetText (textLine, textLineEn);
	    scriptNPCDial.GetChoices (choices, choicesEn, endOrJump);

	} else if (scriptNPCDial.blocDisplayed == 4) {
				endOrJump.Push(false);
				textLine.Push("Il avait des membres étranges. Et un pelage peu fourni... et jaune.");
				textLine.Push("Puis il portait des fringues, trop bizarre.");
				choices.Push("T'es sûr que c'était un loup ?");

 	textLineEn.Push("He had strange body parts. And not a lot of hair... yellow hair...");
 	textLineEn.Push("And he was wearing clothes, odd.");
 	choicesEn.Push("Are you sure it was a wolf?");



		scriptNPCDial.GetText (textLine, textLineEn);
	    scriptNPCDial.GetChoices (choices, choicesEn, endOrJump);

	} else if (scriptNPCDial.blocDisplayed == 5) {
				// This block's only choice ends the chat, and GetReply's End(6) makes later talks
				// open at block 6 instead of replaying 0–5.
				endOrJump.Push(true);
				textLine.Push("Je sais pas trop.");
				textLine.Push("Peut-être un castor ?");
				choices.Push("...je vais te laisser à ta... cuisine");

 	textLineEn.Push("I don't know.");
 	textLineEn.Push("Maybe a beaver?");
 	choicesEn.Push("...I'll leave you to your... cooking");



		scriptNPCDial.GetText (textLine, textLineEn);
	    scriptNPCDial.GetChoices (choices, choicesEn, endOrJump);

	} else if (scriptNPCDial.blocDisplayed == 6) {
				endOrJump.Push(false);
				textLine.Push("Ah, encore toi.");
				textLine.Push("T'as pensé à prendre une douche ?");
				choices.Push("[Ignorer la remarque] Tiens c'est pas encore prêt ?");

 	textLineEn.Push("Hey!");
 	textLineEn.Push("Did you take a shower?");
 	choicesEn.Push("[Ignore the comment] Still not cooked?");



		scriptNPCDial.GetText (textLine, textLineEn);
	    scriptNPCDial.GetChoices (choices, choicesEn, endOrJump);

	} else if (scriptNPCDial.blocDisplayed == 7) {
				// Two choices, so two flags: index 0 ends via End(6), and index 1 continues.
				endOrJump.Push(true);
				endOrJump.Push(false);
				textLine.Push("Ah, ça non !");
				textLine.Push("Le secret d'un bon ragoût c'est de laisser mijoter longtemps.");
				choices.Push("D'accord, à plus tard");
				// The cap option needs at least one Vetement_casquetteT and the timmyEnquete
				// switch; otherwise a single space is pushed so slot 1 still exists and stays
				// aligned with endOrJump.
				if (Inventaire.CountItems("Vetement_casquetteT", true) >= 1 && Switches.HasSwitch("timmyEnquete")) choices.Push("Dis j'ai trouvé la casquette de Timmy dans un chaudron...");
				else choices.Push(" ");

 	textLineEn.Push("Hell no!");
 	textLineEn.Push("The secret for a good stew is to let it simmer for a long time.");
 	choicesEn.Push("Alright, see you then");
 	// Same test for the English list, so both lists always hold two choices here.
 	if (Inventaire.CountItems("Vetement_casquetteT", true) >= 1 && Switches.HasSwitch("timmyEnquete")) choicesEn.Push("Oh, I found Timmy's cap in a cauldron by the way...");
 	else choicesEn.Push(" ");



		scriptNPCDial.GetText (textLine, textLineEn);
	    scriptNPCDial.GetChoices (choices, choicesEn, endOrJump);

	} else if (scriptNPCDial.blocDisplayed == 8) {
				endOrJump.Push(false);
				textLine.Push("Ah ? C'est la casquette de Timmy ?");
				textLine.Push("Je l'ai trouvé sur la carcasse de loup bizarre dont je te parlais.");
				choices.Push("!!");

 	textLineEn.Push("Ah? That's Timmy's cap? Weird.");
 	textLineEn.Push("I found it on the odd wolf carcass I told you about.");
 	choicesEn.Push("!!");



		scriptNPCDial.GetText (textLine, textLineEn);
	    scriptNPCDial.GetChoices (choices, choicesEn, endOrJump);

	} else if (scriptNPCDial.blocDisplayed == 9) {
				endOrJump.Push(false);
				textLine.Push("Franchement c'était bon, mais je me suis sentie mal pendant des heures.");
				textLine.Push("Je sais pas pourquoi.");
				choices.Push("Ce... ce n'était pas un loup...");

 	textLineEn.Push("Frankly it was good, but I felt terrible for hours after eating it.");
 	textLineEn.Push("I don't know why.");
 	choicesEn.Push("That... that wasn't a wolf...");



		scriptNPCDial.GetText (textLine, textLineEn);
	    scriptNPCDial.GetChoices (choices, choicesEn, endOrJump);

	} else if (scriptNPCDial.blocDisplayed == 10) {
				endOrJump.Push(false);
				textLine.Push("* Vous lui exposez votre théorie avec le maximum de tact possible *");
				textLine.Push("Oh non ! Je... j'aurais préféré pas le savoir...");
				choices.Push("Je sais, mais c'est nécessaire pour la quê~");

 	textLineEn.Push("*You expose your theory to her, tactfully*");
 	textLineEn.Push("Oh noes! I... I would have preferred not to know...");
 	choicesEn.Push("Of course, but it's necessary for the ques~");



		scriptNPCDial.GetText (textLine, textLineEn);
	    scriptNPCDial.GetChoices (choices, choicesEn, endOrJump);

	} else if (scriptNPCDial.blocDisplayed == 11) {
				// Closing block: GetReply's End(11) makes every later talk reopen on this block.
				endOrJump.Push(true);
				textLine.Push("Laisse moi tranquille, d'accord ?");
				textLine.Push("Faut que je réfléchisse à toutes les autres carcasses bizarres que j'ai parfois cuisinées...");
				choices.Push("Oh, non !");

 	textLineEn.Push("Leave me alone, please?");
 	textLineEn.Push("I have to think about all the other weird carcasses I happened to cooked...");
 	choicesEn.Push("Oh no!");



		scriptNPCDial.GetText (textLine, textLineEn);
	    scriptNPCDial.GetChoices (choices, choicesEn, endOrJump);

	}

	// Points the buffers at new arrays once NPCDialog has them, so the next GetText starts from
	// empty lists instead of appending to this block's entries.
	ClearArrays();
}

// GET REPLY HERE
public void GetReply (int choixFait ) {

  // Branches on the block the choice was made in; a block without a case, or an index with no
  // branch, leaves blocDisplayed unchanged.
  switch (scriptNPCDial.blocDisplayed) { 	

	case 0:
		// Cleared before Jump because Jump calls GetText, which pushes onto these arrays.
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
		if (choixFait == 0) End(6);
		break;

	case 6:
		ClearArrays();
		if (choixFait == 0) Jump(7);
		break;

	case 7:
		ClearArrays();
		if (choixFait == 0) End(6);
		// Rechecks the cap and the switch rather than relying on what was shown; on success
		// records cuistotCasquette and goes to 8. Example: holding the cap without timmyEnquete,
		// slot 1 was the blank space, so picking it takes the else branch and Jump(7) just
		// rebuilds block 7.
		if (choixFait == 1 && Inventaire.CountItems("Vetement_casquetteT", true) >= 1 && Switches.HasSwitch("timmyEnquete")) {
			Switches.AddSwitch("cuistotCasquette");
			Jump(8);
		}
		else if (choixFait == 1 && (Inventaire.CountItems("Vetement_casquetteT", true) < 1 || !Switches.HasSwitch("timmyEnquete"))) Jump(7);
		break;

	case 8:
		ClearArrays();
		if (choixFait == 0) Jump(9);
		break;

	case 9:
		ClearArrays();
		if (choixFait == 0) {
			// Crying is set before block 10 is built, passing false for setAsDefault and 10 as
			// timeBeforeRevertR.
			SetEmotion("crying", false, 10);
			Jump(10);
		}
		break;

	case 10:
		ClearArrays();
		if (choixFait == 0) Jump(11);
		break;

	case 11:
		ClearArrays();
		if (choixFait == 0) End(11);
		break;


  }
}

// RESET ARRAYS HERE
public void ClearArrays () {
	// New arrays rather than emptied ones, so arrays already handed to NPCDialog keep their
	// contents.
	choices = new UnityScript.Lang.Array();
	choicesEn = new UnityScript.Lang.Array();
	endOrJump = new UnityScript.Lang.Array();
	textLine = new UnityScript.Lang.Array();
	textLineEn = new UnityScript.Lang.Array();
}

public void Jump (int nextHop) {
	// Changes the block and rebuilds immediately, so the new block's text is prepared within the
	// same reply.
	scriptNPCDial.blocDisplayed = nextHop;
	GetText ();
}

public void End (int nextHop) {
	// Hides the window, then stores the block the next conversation opens on; no GetText call
	// happens here.
	scriptNPCDial.Display(false);
	scriptNPCDial.blocDisplayed = nextHop;
	ClearArrays();
}
}
