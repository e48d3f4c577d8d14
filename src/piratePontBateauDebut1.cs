/*
 * Runs one NPC's short talk through the NPCDialog component on the same object, where
 * blocDisplayed names the current block. GetText fills the French lines, empty English
 * placeholders and choices for that block and passes them to NPCDialog. GetReply turns the chosen
 * index into the next block. The first talk shows block 0 then block 1 and ends with the block set
 * to 2, and each later talk shows block 2 alone, which ends on itself.
 */
using UnityEngine;

[AddComponentMenu("Scripts/- Dialogues/piratePontBateauDebut1")]
public class piratePontBateauDebut1 : MonoBehaviour{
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
		this.sStats = (Stats)this.GetComponent(typeof(Stats));
		if(Application.isEditor)this.arrRefresh = new UnityScript.Lang.Array();
	}
	virtual public void Update () {
		// In the editor only, a null arrRefresh makes Update call Start again, which re-links this
		// component as NPCDialog's sDialogue.
		if(Application.isEditor && this.arrRefresh == null) Start();
	}
	virtual public void GetPlayer () {
		GameObject goPlayer = (GameObject)GameObject.FindGameObjectWithTag("Player");	
		this.Switches = (Switches)goPlayer.GetComponent("Switches");
		this.Inventaire = (Inventory)goPlayer.GetComponent(typeof(Inventory));
	}
	
	virtual public void GetText () {	
		// Player components are fetched on the first text build and re-fetched whenever either
		// reference reads as missing; an object tagged Player must exist then.
		if(!this.Switches || !Inventaire){
			this.GetPlayer();
		}

		var switch1 = this.scriptNPCDial.blocDisplayed;
		if (switch1 == 0){
			textLine.Add("Barde attend quelqu'un dans la chaloupe on dirait.");
			textLine.Add("Je me demande qui sera le premier à acoster avec lui.");
			choices.Add("Il n'y a qu'une place ?");
			// Each French line gets an empty English entry, keeping the two arrays the same
			// length.
			textLineEn.Add("");
			textLineEn.Add("");
			scriptNPCDial.GetText(this.textLine, this.textLineEn);
			scriptNPCDial.GetChoices(this.choices, this.choicesEn);
		}
		else if (switch1 == 1){
			textLine.Add("Oui. On devrait p'tet investir dans une plus grande chaloupe...");
			textLine.Add("Ou alors dans plus de rhum... Plus de rhum c'est mieux je pense.");
			choices.Add("Moui...");
			textLineEn.Add("");
			textLineEn.Add("");
			scriptNPCDial.GetText(this.textLine, this.textLineEn);
			scriptNPCDial.GetChoices(this.choices, this.choicesEn);
		}
		else if (switch1 == 2){
			textLine.Add("J'espère qu'il y aura de jolis matelots dans la taverne.");
			textLine.Add("Les pirates du bateau sont pas terribles je trouve...");
			choices.Add("Hé !");
			textLineEn.Add("");
			textLineEn.Add("");
			scriptNPCDial.GetText(this.textLine, this.textLineEn);
			scriptNPCDial.GetChoices(this.choices, this.choicesEn);
		}
		
		// Fresh arrays replace the buffers, so what NPCDialog received stays intact. A block
		// number outside 0 to 2 adds nothing and makes no NPCDialog call.
		ClearArrays();
	}

	
	virtual public void GetReply (int choixFait) {	
		var	switch1 = this.scriptNPCDial.blocDisplayed;
		if (switch1 == 0){
			ClearArrays();
			if(choixFait == 0){Jump(1);}
				
		}else if (switch1 == 1){
			ClearArrays();
			// Block 1 ends instead of jumping to block 2, so block 2 is only reached when the next
			// talk opens.
			if(choixFait == 0){End(2);}
				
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
	/// Hides the dialog, then sets the opening block for the next talk; both ends in this class
	/// pass 2.
	/// </summary>
	virtual public void End (int nextHop) {
		this.scriptNPCDial.Display(false);
		this.scriptNPCDial.blocDisplayed = nextHop;
		ClearArrays();
	}
}
