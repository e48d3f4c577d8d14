/*
 * Holds one NPC's lines and feeds them, block by block, to the NPCDialog component on the same
 * object. The current block number lives in NPCDialog.blocDisplayed. GetText reads it to fill the
 * line and choice buffers and pass them on, and GetReply reads it to pick the next block from the
 * chosen index. The first talk runs blocks 0 to 3 and ends with blocDisplayed at 4, so each later
 * talk shows only block 4, which ends on itself.
 */
using UnityEngine;

[AddComponentMenu("Scripts/- Dialogues/piratePontBateauDebut0")]
public class piratePontBateauDebut0 : MonoBehaviour{
	private Switches Switches;
	private NPCDialog scriptNPCDial;
	private NPC scriptNPC;
	private Stats sStats;
	private Inventory Inventaire;
	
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
		// This Stats is taken from the NPC's own object, not the player's; GetText does not read
		// it.
		this.sStats = (Stats)this.GetComponent(typeof(Stats));
		if(Application.isEditor)this.arrRefresh = new UnityScript.Lang.Array();
	}
	virtual public void Update () {
		// Only in the editor, and only while arrRefresh is null, Update runs Start again; Start
		// sets arrRefresh straight away, so the next frame skips this.
		if(Application.isEditor && this.arrRefresh == null) Start();
	}
	virtual public void GetPlayer () {
		GameObject goPlayer = (GameObject)GameObject.FindGameObjectWithTag("Player");	
		this.Switches = (Switches)goPlayer.GetComponent("Switches");
		this.Inventaire = (Inventory)goPlayer.GetComponent(typeof(Inventory));
	}
	
	virtual public void GetText () {	
		// Switches and Inventory are looked up from the object tagged Player on first use, and
		// again if either reads as missing.
		if(!this.Switches || !Inventaire){
			this.GetPlayer();
		}

		var switch1 = this.scriptNPCDial.blocDisplayed;
		if (switch1 == 0){
			textLine.Add("Super ! Il parrait qu'on va faire escale sur cette île, à babord.");
			textLine.Add("J'ai hâte d'aller me boire un rhum à la taverne !");
			choices.Add("Mais on a plein de rhum sur le bateau !");
			// One empty English entry per French line keeps both arrays the same length when they
			// reach NPCDialog.
			textLineEn.Add("");
			textLineEn.Add("");
			scriptNPCDial.GetText(this.textLine, this.textLineEn);
			scriptNPCDial.GetChoices(this.choices, this.choicesEn);
		}
		else if (switch1 == 1){
			textLine.Add("Ah mince c'est vrai...");
			textLine.Add("Bon bah une bonne bière alors !");
			choices.Add("Il en reste plein la cale...");
			textLineEn.Add("");
			textLineEn.Add("");
			scriptNPCDial.GetText(this.textLine, this.textLineEn);
			scriptNPCDial.GetChoices(this.choices, this.choicesEn);
		}
		else if (switch1 == 2){
			textLine.Add("Ben zut...");
			textLine.Add("Pourquoi on s'arrête alors ?");
			choices.Add("Il y a plus trop de fromage je crois");
			textLineEn.Add("");
			textLineEn.Add("");
			scriptNPCDial.GetText(this.textLine, this.textLineEn);
			scriptNPCDial.GetChoices(this.choices, this.choicesEn);
		}
		else if (switch1 == 3){
			textLine.Add("Pfff...");
			textLine.Add("On peut faire de l'alcool avec du fromage ?");
			choices.Add("Ma grand-mère a essayé une fois... *Haut le coeur*");
			textLineEn.Add("");
			textLineEn.Add("");
			scriptNPCDial.GetText(this.textLine, this.textLineEn);
			scriptNPCDial.GetChoices(this.choices, this.choicesEn);
		}
		else if (switch1 == 4){
			textLine.Add("J'ai soif !");
			textLine.Add("J'ai soif, j'ai soif, j'ai soif !");
			choices.Add("Heu... A plus tard !");
			textLineEn.Add("");
			textLineEn.Add("");
			scriptNPCDial.GetText(this.textLine, this.textLineEn);
			scriptNPCDial.GetChoices(this.choices, this.choicesEn);
		}
		
		// New arrays replace the buffers after the handoff, so NPCDialog keeps the filled ones and
		// the next block starts empty. A block number above 4 adds nothing and calls nothing on
		// NPCDialog.
		ClearArrays();
	}

	
	/// <summary>
	/// Every block has a single choice, so only choixFait 0 moves the talk; any other index just
	/// clears the buffers.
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
			if(choixFait == 0){Jump(3);}
				
		}else if (switch1 == 3){
			ClearArrays();
			// Block 3 ends rather than jumping, so block 4 is never shown in the first talk; it
			// opens every talk after that.
			if(choixFait == 0){End(4);}
				
		}else if (switch1 == 4){
			ClearArrays();
			if(choixFait == 0){End(4);}
				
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
	/// Hides the dialog, then stores nextHop as the opening block of the next talk. For example,
	/// End(4) from block 3 makes the next talk start at block 4, and End(4) from block 4 keeps it
	/// there.
	/// </summary>
	virtual public void End (int nextHop) {
		this.scriptNPCDial.Display(false);
		this.scriptNPCDial.blocDisplayed = nextHop;
		ClearArrays();
	}
}
