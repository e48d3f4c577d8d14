/*
 * Runs a short conversation for one NPC as numbered blocks stored in NPCDialog.blocDisplayed.
 * GetText builds French and English lines and choices for the current block and passes them to
 * NPCDialog, and GetReply maps the picked choice to the next block. Blocks are not visited in
 * numeric order: 0 leads to 1, 1 to 4, and 4 to 2. Block 2 ends the talk, so later visits open on
 * block 3, which also ends and stays on 3.
 */
using UnityEngine;

[System.Serializable]
[UnityEngine.AddComponentMenu("Scripts/- Dialogues/Sorcerer_jumeauVillage_F")]
public class Sorcerer_jumeauVillage_F : MonoBehaviour {

private Switches Switches;
private NPCDialog scriptNPCDial;
private Emotions sEmotions;
private NPC scriptNPC;
private Stats sStats;
private Inventory Inventaire;
private UnityScript.Lang.Array textLine = new UnityScript.Lang.Array();
private UnityScript.Lang.Array textLineEn = new UnityScript.Lang.Array();
private int choixFait;
public  int numberOfChoicesMax = 4;
private UnityScript.Lang.Array choices = new UnityScript.Lang.Array();
private UnityScript.Lang.Array choicesEn = new UnityScript.Lang.Array();
private UnityScript.Lang.Array endOrJump = new UnityScript.Lang.Array();
/// <summary>
/// Assigned only by Start in the editor; a null value there makes Update rerun Start to restore the
/// cached references.
/// </summary>
private UnityScript.Lang.Array arrRefresh;

public void Start () {
	scriptNPCDial = (NPCDialog) GetComponent(typeof(NPCDialog));
	sEmotions = (Emotions) GetComponent(typeof (Emotions));
	scriptNPCDial.sDialogue = this;
	
	scriptNPC = (NPC) GetComponent(typeof (NPC));
	sStats = (Stats) GetComponent(typeof (Stats));
	if (Application.isEditor) arrRefresh = new UnityScript.Lang.Array();	
}

public void Update () {
	if (Application.isEditor && arrRefresh == null) Start();
}

public void SetEmotion (float wait, string nameR, bool setAsDefault, float timeBeforeRevertR) {
	if (!sEmotions) print(name + " n'a pas de script Emotions.js");
	else StartCoroutine(sEmotions.SetEmotion (wait, nameR, setAsDefault, timeBeforeRevertR));
}

public void SetEmotion (string nameR, bool setAsDefault, float timeBeforeRevertR) {
	if (!sEmotions) print(name + " n'a pas de script Emotions.js");
	else sEmotions.SetEmotion (nameR, setAsDefault, timeBeforeRevertR);
}

public void GetPlayer() {
	GameObject Player = GameObject.FindGameObjectWithTag("Player");
	// Switches is looked up by type name string; GetPlayer runs from GetText while either player
	// component is still missing.
	Switches = (Switches) Player.GetComponent("Switches");
	Inventaire = (Inventory) Player.GetComponent(typeof (Inventory));	
}

// TEXT HERE
public void GetText () {
	if (!Switches || !Inventaire) GetPlayer();
	

	if (scriptNPCDial.blocDisplayed == 0) {
				endOrJump.Push(false);
				textLine.Push("Oh... Salut... * Elle semble déçue *");
				// The sad emotion is applied while block 0 is being built, not as default and with
				// 3 as timeBeforeRevertR; the English section repeats the call with the same
				// values.
				SetEmotion("sad", false, 3);
				textLine.Push("J'ai cru que c'était maman qui rentrait...");
				choices.Push("Elle vous laisse tout seuls ici ? Elle est au travail ?");

 	textLineEn.Push("Oh! Hey... *She looks disappointed*");
 	SetEmotion("sad", false, 3);
 	textLineEn.Push("I tought mommy was back home...");
 	choicesEn.Push("She'd let you alone at home? Is she at work?");



		scriptNPCDial.GetText (textLine, textLineEn);
	    scriptNPCDial.GetChoices (choices, choicesEn, endOrJump);

	} else if (scriptNPCDial.blocDisplayed == 1) {
				endOrJump.Push(false);
				textLine.Push("Non, elle est partie à l'auberge.");
				textLine.Push("Elle vit là-bas quand elle n'en peut plus de nous voir.");
				choices.Push("Ah ?");

 	textLineEn.Push("No, she's gone to the inn.");
 	textLineEn.Push("She's living there when she can't stand us anymore.");
 	choicesEn.Push("Oh?");



		scriptNPCDial.GetText (textLine, textLineEn);
	    scriptNPCDial.GetChoices (choices, choicesEn, endOrJump);

	} else if (scriptNPCDial.blocDisplayed == 2) {
				// The single choice closes the window, because GetReply answers it with End(3).
				endOrJump.Push(true);
				textLine.Push("Il travaille à la mine.");
				textLine.Push("Je sais pas quand il revient.");
				choices.Push("D'accord");

 	textLineEn.Push("He's working at the mine.");
 	textLineEn.Push("I don't know when he's coming back.");
 	choicesEn.Push("Alright");



		scriptNPCDial.GetText (textLine, textLineEn);
	    scriptNPCDial.GetChoices (choices, choicesEn, endOrJump);

	} else if (scriptNPCDial.blocDisplayed == 3) {
				endOrJump.Push(true);
				textLine.Push("...");
				textLine.Push("Vous êtes encore là ?");
				choices.Push("Je m'en vais");

 	textLineEn.Push("...");
 	textLineEn.Push("Still here?");
 	choicesEn.Push("I'm leaving");



		scriptNPCDial.GetText (textLine, textLineEn);
	    scriptNPCDial.GetChoices (choices, choicesEn, endOrJump);

	} else if (scriptNPCDial.blocDisplayed == 4) {
				// Reached from block 1 and continuing to block 2, whose text answers the question
				// asked here about the father.
				endOrJump.Push(false);
				textLine.Push("Je crois qu'elle ne supporte pas Lans.");
				textLine.Push("Il est un peu bavard mais il est gentil pourtant.");
				choices.Push("Et ton papa, il est pas là ?");

 	textLineEn.Push("I think she hates Lans.");
 	textLineEn.Push("He can be very talkative but he's kind.");
 	choicesEn.Push("What about your daddy? Is he not here?");



		scriptNPCDial.GetText (textLine, textLineEn);
	    scriptNPCDial.GetChoices (choices, choicesEn, endOrJump);

	}

	// Drops the filled buffers so the next build starts empty rather than appending.
	ClearArrays();
}

// GET REPLY HERE
public void GetReply (int choixFait ) {

  switch (scriptNPCDial.blocDisplayed) { 	

	case 0:
		ClearArrays();
		if (choixFait == 0) Jump(1);
		break;

	case 1:
		ClearArrays();
		// Skips numbers 2 and 3, so the talk runs 1, 4, then 2.
		if (choixFait == 0) Jump(4);
		break;

	case 2:
		ClearArrays();
		// Stores 3 as the opening block for every later conversation with this NPC.
		if (choixFait == 0) End(3);
		break;

	case 3:
		ClearArrays();
		// Block 3 ends pointing back at itself, so it repeats on each later visit.
		if (choixFait == 0) End(3);
		break;

	case 4:
		ClearArrays();
		if (choixFait == 0) Jump(2);
		break;


  }
}

// RESET ARRAYS HERE
public void ClearArrays () {
	choices = new UnityScript.Lang.Array();
	choicesEn = new UnityScript.Lang.Array();
	endOrJump = new UnityScript.Lang.Array();
	textLine = new UnityScript.Lang.Array();
	textLineEn = new UnityScript.Lang.Array();
}

public void Jump (int nextHop) {
	// Sets the block and refills the text right away.
	scriptNPCDial.blocDisplayed = nextHop;
	GetText ();
}

public void End (int nextHop) {
	// Closes the window, records the next opening block, and clears the buffers.
	scriptNPCDial.Display(false);
	scriptNPCDial.blocDisplayed = nextHop;
	ClearArrays();
}
}
