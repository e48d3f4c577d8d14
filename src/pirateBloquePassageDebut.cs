/*
 * Runs an NPC's conversation through the NPCDialog on the same object, with blocDisplayed choosing
 * which of six blocks GetText builds and GetReply reacting to the index of the picked choice. The
 * Stats read in the greeting come from the player object, fetched together with Switches and
 * Inventory in GetPlayer. The first talk walks blocks 0, 1, 2 and 3 and ends on block 4. From then
 * on each talk opens at block 4, where the first choice leads through block 5 and back to 4, and
 * the second choice ends the talk at once.
 */
using UnityEngine;

[AddComponentMenu("Scripts/- Dialogues/pirateBloquePassageDebut")]
public class pirateBloquePassageDebut : MonoBehaviour{
	private Switches Switches;
	private NPCDialog scriptNPCDial;
	private NPC scriptNPC;
	/// <summary>
	/// Start leaves this null; only GetPlayer fills it, from the object tagged Player.
	/// </summary>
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
		// Editor-only marker: while it is null in the editor, Update calls Start again so
		// NPCDialog's sDialogue points back to this component.
		if(Application.isEditor)this.arrRefresh = new UnityScript.Lang.Array();
	}
	virtual public void Update () {
		if(Application.isEditor && this.arrRefresh == null) Start();
	}
	virtual public void GetPlayer () {
		GameObject goPlayer = (GameObject)GameObject.FindGameObjectWithTag("Player");	
		this.Switches = (Switches)goPlayer.GetComponent("Switches");
		this.Inventaire = (Inventory)goPlayer.GetComponent(typeof(Inventory));
		this.sStats = (Stats)goPlayer.GetComponent(typeof(Stats));
	}
	
	virtual public void GetText () {	
		// sStats is part of the check because block 0 reads profileName from it; if any of the
		// three references is missing, all three are fetched again.
		if(!this.Switches || !Inventaire || !this.sStats){
			this.GetPlayer();
		}

		var switch1 = this.scriptNPCDial.blocDisplayed;
		if (switch1 == 0){
			// sStats comes from the player in GetPlayer, so the name is the player's profile name.
			textLine.Add("Hey " + this.sStats.profileName + " !");
			textLine.Add("Tu comptais pas descendre j'espère... Personne ne peut passer pour le moment.");
			choices.Add("Huh?");
			textLineEn.Add("");
			textLineEn.Add("");
			scriptNPCDial.GetText(this.textLine, this.textLineEn);
			scriptNPCDial.GetChoices(this.choices, this.choicesEn);
		}
		else if (switch1 == 1){
			textLine.Add("Ordres du capitaine.");
			textLine.Add("Il m'a envoyé régler un petit problème de rats dans la cale.");
			choices.Add("Et t'y va pas ?");
			textLineEn.Add("");
			textLineEn.Add("");
			scriptNPCDial.GetText(this.textLine, this.textLineEn);
			scriptNPCDial.GetChoices(this.choices, this.choicesEn);
		}
		else if (switch1 == 2){
			textLine.Add("Bah si, si... Je vais y aller, du calme...");
			textLine.Add("Faut juste pas me mettre la pression.");
			choices.Add("Bon, je te laisse alors");
			textLineEn.Add("");
			textLineEn.Add("");
			scriptNPCDial.GetText(this.textLine, this.textLineEn);
			scriptNPCDial.GetChoices(this.choices, this.choicesEn);
		}
		else if (switch1 == 3){
			textLine.Add("Ok... *Il soupire* Je vais descendre...");
			textLine.Add("Bientot...");
			choices.Add("A plus tard !");
			textLineEn.Add("");
			textLineEn.Add("");
			scriptNPCDial.GetText(this.textLine, this.textLineEn);
			scriptNPCDial.GetChoices(this.choices, this.choicesEn);
		}
		else if (switch1 == 4){
			textLine.Add("...");
			textLine.Add("...");
			choices.Add("Encore là ?");
			choices.Add("Je te laisse");
			textLineEn.Add("");
			textLineEn.Add("");
			scriptNPCDial.GetText(this.textLine, this.textLineEn);
			scriptNPCDial.GetChoices(this.choices, this.choicesEn);
		}
		else if (switch1 == 5){
			textLine.Add("Chut ! Tu me met la pression !");
			textLine.Add("Je vais descendre... Je vais le faire.");
			choices.Add("Ok. A plus tard alors");
			textLineEn.Add("");
			textLineEn.Add("");
			scriptNPCDial.GetText(this.textLine, this.textLineEn);
			scriptNPCDial.GetChoices(this.choices, this.choicesEn);
		}
		
		// Fresh arrays replace the ones passed to NPCDialog, so the next block starts empty
		// without touching what was handed over. A blocDisplayed above 5 adds no lines and makes
		// no NPCDialog call.
		ClearArrays();
	}

	
	/// <summary>
	/// Each branch clears the buffers first, then either jumps, which rebuilds text for the new
	/// block, or ends. A choice index with no matching branch leaves the dialog open on the same
	/// block.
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
			if(choixFait == 0){End(4);}
				
		}else if (switch1 == 4){
			// Choice 0 shows block 5, whose only choice ends at 4 again; choice 1 hides the dialog
			// at once. Both paths leave blocDisplayed at 4.
			ClearArrays();
			if(choixFait == 0){Jump(5);}
			if(choixFait == 1){End(4);}
				
		}else if (switch1 == 5){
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
	/// Hides the dialog, then sets the block the next talk opens with; every end in this class
	/// passes 4.
	/// </summary>
	virtual public void End (int nextHop) {
		this.scriptNPCDial.Display(false);
		this.scriptNPCDial.blocDisplayed = nextHop;
		ClearArrays();
	}
}
