/*
 * Scripts a child NPC's monologue as numbered blocks held in NPCDialog.blocDisplayed. GetText
 * fills bilingual lines and one choice per block for NPCDialog, and GetReply advances through 0,
 * 1, 2 and 3. Picking the choice in block 3 closes the window and makes block 4 the opener for
 * later talks. Block 4 then ends pointing at itself, so it repeats. Player components are fetched
 * on the first GetText, and the NPC's own components in Start.
 */
using UnityEngine;

[System.Serializable]
[UnityEngine.AddComponentMenu("Scripts/- Dialogues/Sorcerer_jumeauVillage_H")]
public class Sorcerer_jumeauVillage_H : MonoBehaviour {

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
/// Set only by Start in the editor, so a null value makes Update rerun Start and re-cache the
/// components.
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
	// Has no effect in a build, where arrRefresh is never assigned.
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
	Switches = (Switches) Player.GetComponent("Switches");
	Inventaire = (Inventory) Player.GetComponent(typeof (Inventory));	
}

// TEXT HERE
public void GetText () {
	// Player lookup is deferred to here and repeats until both player components are found.
	if (!Switches || !Inventaire) GetPlayer();
	

	if (scriptNPCDial.blocDisplayed == 0) {
				endOrJump.Push(false);
				textLine.Push("Salut m'sieur !");
				textLine.Push("Moi et Yda on est jumeaux, vous savez.");
				choices.Push("Heu... chouette ?");

 	textLineEn.Push("Hello sir!");
 	textLineEn.Push("Me and Yda are twins, you know.");
 	choicesEn.Push("...nice?");



		scriptNPCDial.GetText (textLine, textLineEn);
	    scriptNPCDial.GetChoices (choices, choicesEn, endOrJump);

	} else if (scriptNPCDial.blocDisplayed == 1) {
				endOrJump.Push(false);
				textLine.Push("Je sais qu'on se ressemble pas mais c'est vrai !");
				textLine.Push("Ma maman dit que... *bla bla bla*");
				choices.Push("Oui, je m'en fous un peu, petit");

 	textLineEn.Push("I know we don't look alike but it's true!");
 	textLineEn.Push("Mommy told me that... *blah blah blah*");
 	choicesEn.Push("Yeah, I don't really care, kid");



		scriptNPCDial.GetText (textLine, textLineEn);
	    scriptNPCDial.GetChoices (choices, choicesEn, endOrJump);

	} else if (scriptNPCDial.blocDisplayed == 2) {
				endOrJump.Push(false);
				textLine.Push("* Il continue sans écouter *");
				textLine.Push("...et après mon papa lui a dit et puis on a mangé une pomme et alors...");
				choices.Push("(Mais... il est chiant ce gosse !)");

 	textLineEn.Push("*Not even listening*");
 	textLineEn.Push("...and then my daddy told him and then we ate an apple and...");
 	choicesEn.Push("(Damn, that kid is annoying!)");



		scriptNPCDial.GetText (textLine, textLineEn);
	    scriptNPCDial.GetChoices (choices, choicesEn, endOrJump);

	} else if (scriptNPCDial.blocDisplayed == 3) {
				// The only choice ends the chat, and GetReply answers it with End(4).
				endOrJump.Push(true);
				textLine.Push("...puis on est allés au parc et tous mes amis ils étaient là et alors...");
				textLine.Push("...c'est à ce moment là que...");
				choices.Push("LA LA LA JE M'EN VAIS !");

 	textLineEn.Push("...we went to the park and all my friends were there so...");
 	textLineEn.Push("...that's when I...");
 	choicesEn.Push("MAKE IT STOP! I'M LEAVING!");



		scriptNPCDial.GetText (textLine, textLineEn);
	    scriptNPCDial.GetChoices (choices, choicesEn, endOrJump);

	} else if (scriptNPCDial.blocDisplayed == 4) {
				// Repeat-visit block, flagged as ending; its End(4) keeps later visits on this
				// block.
				endOrJump.Push(true);
				textLine.Push("* Apparemment il a continué à parler tout seul pendant votre absence *");
				textLine.Push("...j'ai été chercher mon chat mais...");
				choices.Push("(Vite, partons d'ici !)");

 	textLineEn.Push("*Did he even stop while you were away?*");
 	textLineEn.Push("...I picked up my cat and...");
 	choicesEn.Push("(I have to get out of here! Quick!)");



		scriptNPCDial.GetText (textLine, textLineEn);
	    scriptNPCDial.GetChoices (choices, choicesEn, endOrJump);

	}

	// Replaces the buffers after NPCDialog has received them, so the next block is not appended to
	// this one.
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
		if (choixFait == 0) {
			// Happy is set before block 2 is built, not as default and with 3 as
			// timeBeforeRevertR.
			SetEmotion("happy", false, 3);
			Jump(2);
		}
		break;

	case 2:
		ClearArrays();
		if (choixFait == 0) Jump(3);
		break;

	case 3:
		ClearArrays();
		// Stores 4 so the next talk skips blocks 0–3.
		if (choixFait == 0) End(4);
		break;

	case 4:
		ClearArrays();
		if (choixFait == 0) End(4);
		break;


  }
}

// RESET ARRAYS HERE
public void ClearArrays () {
	// Fresh arrays, so anything already passed to NPCDialog keeps its contents.
	choices = new UnityScript.Lang.Array();
	choicesEn = new UnityScript.Lang.Array();
	endOrJump = new UnityScript.Lang.Array();
	textLine = new UnityScript.Lang.Array();
	textLineEn = new UnityScript.Lang.Array();
}

public void Jump (int nextHop) {
	scriptNPCDial.blocDisplayed = nextHop;
	// Rebuilds the text immediately for the new block.
	GetText ();
}

public void End (int nextHop) {
	// Hides the window before storing the next opening block; nothing is rebuilt here.
	scriptNPCDial.Display(false);
	scriptNPCDial.blocDisplayed = nextHop;
	ClearArrays();
}
}
