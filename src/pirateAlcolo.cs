/*
 * Drives one NPC's short branching talk through the NPCDialog component on the same object, whose
 * blocDisplayed value names the block being shown. Start registers this component as NPCDialog's
 * sDialogue. GetText builds the lines and choices for the current block and hands them over.
 * GetReply either jumps to another block, which rebuilds the text at once, or ends the talk and
 * leaves blocDisplayed on the block the next talk opens with. The path is 0, 1, 2, and block 2
 * ends on itself, so later talks show only block 2.
 */
using UnityEngine;

[AddComponentMenu("Scripts/- Dialogues/pirateAlcolo")]
public class pirateAlcolo : MonoBehaviour{
	private Switches Switches;
	private NPCDialog scriptNPCDial;
	private NPC scriptNPC;
	private Stats sStats;
	private Inventory Inventaire;
	
	/// <summary>
	/// Per-block buffers: textLine holds the French lines and textLineEn one empty string per line,
	/// so both arrays reach NPCDialog with the same length.
	/// </summary>
	private UnityScript.Lang.Array textLine = new UnityScript.Lang.Array();
	private UnityScript.Lang.Array textLineEn = new UnityScript.Lang.Array();
	private int choixFait;
	public int numberOfChoicesMax = 4;
	private UnityScript.Lang.Array choices = new UnityScript.Lang.Array();
	private UnityScript.Lang.Array choicesEn = new UnityScript.Lang.Array();
	private UnityScript.Lang.Array arrRefresh;
	
	virtual public void Start () {
		this.scriptNPCDial = (NPCDialog)this.GetComponent(typeof(NPCDialog));
		this.scriptNPCDial.sDialogue = this;
		
		this.scriptNPC = (NPC)this.GetComponent(typeof(NPC));
		this.sStats = (Stats)this.GetComponent(typeof(Stats));
		// arrRefresh is set only in the editor; Update treats it being null as the sign to run
		// Start again and re-register with NPCDialog.
		if(Application.isEditor)this.arrRefresh = new UnityScript.Lang.Array();
	}
	virtual public void Update () {
		if(Application.isEditor && this.arrRefresh == null) Start();
	}
	virtual public void GetPlayer () {
		GameObject goPlayer = (GameObject)GameObject.FindGameObjectWithTag("Player");	
		this.Switches = (Switches)goPlayer.GetComponent("Switches");
		this.Inventaire = (Inventory)goPlayer.GetComponent(typeof(Inventory));
	}
	
	virtual public void GetText () {	
		// Player components are looked up on the first text build, and again whenever either
		// reference reads as missing; an object tagged Player must exist by then.
		if(!this.Switches || !Inventaire){
			this.GetPlayer();
		}

		var switch1 = this.scriptNPCDial.blocDisplayed;
		if (switch1 == 0){
			textLine.Add("*Elle sent très fort l'alcool* Hey ! Je... J'allais monter, hein !");
			textLine.Add("Je... Je bosse !");
			choices.Add("Qu'est-ce que tu fais ?");
			textLineEn.Add("");
			textLineEn.Add("");
			scriptNPCDial.GetText(this.textLine, this.textLineEn);
			scriptNPCDial.GetChoices(this.choices, this.choicesEn);
		}
		else if (switch1 == 1){
			textLine.Add("Je... Je frotte le sol... je vérifie... ces tonneaux... ici...");
			textLine.Add("En tout cas je ne suis pas en train de picoler...");
			choices.Add("Moui...");
			textLineEn.Add("");
			textLineEn.Add("");
			scriptNPCDial.GetText(this.textLine, this.textLineEn);
			scriptNPCDial.GetChoices(this.choices, this.choicesEn);
		}
		else if (switch1 == 2){
			textLine.Add("*Elle vous regarde sans rien dire*");
			textLine.Add("...Tu peux t'en aller s'il te plait... Je sais pas bosser si on m'regarde.");
			choices.Add("C'est ça oui...");
			textLineEn.Add("");
			textLineEn.Add("");
			scriptNPCDial.GetText(this.textLine, this.textLineEn);
			scriptNPCDial.GetChoices(this.choices, this.choicesEn);
		}
		
		// New arrays replace the buffers instead of emptying them, so the arrays just handed to
		// NPCDialog stay as they were. An unknown block adds nothing and makes no NPCDialog call.
		ClearArrays();
	}

	
	/// <summary>
	/// choixFait is the position of the picked entry in the block's choices; a block or index with
	/// no branch here only clears the buffers.
	/// </summary>
	virtual public void GetReply (int choixFait) {	
		var	switch1 = this.scriptNPCDial.blocDisplayed;
		if (switch1 == 0){
			ClearArrays();
			if(choixFait == 0){Jump(1);}
				
		}else if (switch1 == 1){
			ClearArrays();
			if(choixFait == 0){Jump(2);}
				
		}else if (switch1 == 2){
			ClearArrays();
			if(choixFait == 0){End(2);}
				
		}
	}
	
	
	virtual public void ClearArrays () {
		this.choices = new UnityScript.Lang.Array();
		this.choicesEn = new UnityScript.Lang.Array();
		this.textLine = new UnityScript.Lang.Array();
		this.textLineEn = new UnityScript.Lang.Array();
	}

	virtual public void Jump (int nextHop) {
		this.scriptNPCDial.blocDisplayed = nextHop;
		this.GetText();
	}

	/// <summary>
	/// Hides the dialog, then stores nextHop as the block the next talk opens with; End(2) makes
	/// block 2 the repeating line once blocks 0 and 1 have been seen.
	/// </summary>
	virtual public void End (int nextHop) {
		this.scriptNPCDial.Display(false);
		this.scriptNPCDial.blocDisplayed = nextHop;
		ClearArrays();
	}
}
