/*
 * Runs an NPC's quest-giving talk through the NPCDialog on the same object, with blocDisplayed
 * picking the block that GetText builds and GetReply advancing on the picked choice. Besides
 * moving between blocks, GetReply acts at two points. Leaving block 6 calls Use(false) on the
 * Trigger of the scene object Trigger_EquipementLit. Leaving block 9 adds a switch and a quest
 * through the player's Switches. The first talk runs blocks 0 through 6, then 9, and ends at block
 * 7; later talks open at 7, where the player can leave or ask for block 8, a recap that also ends
 * at 7.
 */
using UnityEngine;

[AddComponentMenu("Scripts/- Dialogues/pretreChapelleBegining")]
public class pretreChapelleBegining : MonoBehaviour{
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
		// This is the NPC's own Stats; nothing in this class reads it.
		this.sStats = (Stats)this.GetComponent(typeof(Stats));
		if(Application.isEditor)this.arrRefresh = new UnityScript.Lang.Array();
	}
	virtual public void Update () {
		// In the editor, a null arrRefresh makes Update call Start again, so NPCDialog's sDialogue
		// is set back to this component.
		if(Application.isEditor && this.arrRefresh == null) Start();
	}
	virtual public void GetPlayer () {
		GameObject goPlayer = (GameObject)GameObject.FindGameObjectWithTag("Player");	
		this.Switches = (Switches)goPlayer.GetComponent("Switches");
		this.Inventaire = (Inventory)goPlayer.GetComponent(typeof(Inventory));
	}
	
	virtual public void GetText () {	
		// Switches must be filled here: GetReply uses it in block 9 without a lookup of its own,
		// relying on the GetText call that built that block.
		if(!this.Switches || !Inventaire){
			this.GetPlayer();
		}

		var switch1 = this.scriptNPCDial.blocDisplayed;
		if (switch1 == 0){
			textLine.Add("Ah, te voilà enfin !");
			textLine.Add("C'est terrible !");
			choices.Add("Huh ?");
			textLineEn.Add("");
			textLineEn.Add("");
			scriptNPCDial.GetText(this.textLine, this.textLineEn);
			scriptNPCDial.GetChoices(this.choices, this.choicesEn);
		}
		else if (switch1 == 1){
			textLine.Add("Les Enfants des Poulets, ils l'ont volé...");
			textLine.Add("Ils ont volé la statuette !");
			// Two choices that both lead to block 2, so only the wording the player picks differs.
			choices.Add("Hein ?");
			choices.Add("Oh non ! C'est affreux !");
			textLineEn.Add("");
			textLineEn.Add("");
			scriptNPCDial.GetText(this.textLine, this.textLineEn);
			scriptNPCDial.GetChoices(this.choices, this.choicesEn);
		}
		else if (switch1 == 2){
			textLine.Add("Je sais, c'est un sacré choc pour moi aussi.");
			textLine.Add("Il faut à tout prix retrouver la statuette de poulet du village !");
			choices.Add("...");
			textLineEn.Add("");
			textLineEn.Add("");
			scriptNPCDial.GetText(this.textLine, this.textLineEn);
			scriptNPCDial.GetChoices(this.choices, this.choicesEn);
		}
		else if (switch1 == 3){
			textLine.Add("Si elle n'est pas revenue à sa place pour la Fête des Oeufs, les conséquences seront terribles.");
			textLine.Add("Il faut à tout prix que tu retrouve les voleurs.");
			choices.Add("Heu... Je commence par où ?");
			textLineEn.Add("");
			textLineEn.Add("");
			scriptNPCDial.GetText(this.textLine, this.textLineEn);
			scriptNPCDial.GetChoices(this.choices, this.choicesEn);
		}
		else if (switch1 == 4){
			textLine.Add("Je ne sais pas du tout, cela fait longtemps que plus personne n'est descendu.");
			textLine.Add("Tu feras sans doute bien de te rendre au chateau une fois en bas.");
			choices.Add("[Sceptique] Pfff... Ça m'aide vraiment, merci...");
			textLineEn.Add("");
			textLineEn.Add("");
			scriptNPCDial.GetText(this.textLine, this.textLineEn);
			scriptNPCDial.GetChoices(this.choices, this.choicesEn);
		}
		else if (switch1 == 5){
			textLine.Add("Le roi de Tycho pourra sans doute te renseigner.");
			textLine.Add("Rend toi à son chateau, au Nord et demande une audience.");
			choices.Add("Hmfff...");
			textLineEn.Add("");
			textLineEn.Add("");
			scriptNPCDial.GetText(this.textLine, this.textLineEn);
			scriptNPCDial.GetChoices(this.choices, this.choicesEn);
		}
		else if (switch1 == 6){
			textLine.Add("Allez courage, tu peux le faire !");
			textLine.Add("Je crois...");
			choices.Add("Bon ben salut alors !");
			textLineEn.Add("");
			textLineEn.Add("");
			scriptNPCDial.GetText(this.textLine, this.textLineEn);
			scriptNPCDial.GetChoices(this.choices, this.choicesEn);
		}
		else if (switch1 == 7){
			textLine.Add("Ouste !");
			textLine.Add("Allez, on a pas le temps !");
			choices.Add("D'accord");
			choices.Add("Je dois faire quoi déjà ?");
			textLineEn.Add("");
			textLineEn.Add("");
			scriptNPCDial.GetText(this.textLine, this.textLineEn);
			scriptNPCDial.GetChoices(this.choices, this.choicesEn);
		}
		else if (switch1 == 8){
			textLine.Add("*Soupire* Descend sur l'île puis cherche le chateau du roi à Tycho, au Nord.");
			textLine.Add("Il pourra sans doute te renseigner sur les Enfants des Poulets et sur le vol de la statuette.");
			choices.Add("D'accord");
			textLineEn.Add("");
			textLineEn.Add("");
			scriptNPCDial.GetText(this.textLine, this.textLineEn);
			scriptNPCDial.GetChoices(this.choices, this.choicesEn);
		}
		else if (switch1 == 9){
			textLine.Add("Attends, avant de partir prend ce papier sur l'autel.");
			textLine.Add("C'est pour le capitaine du bateau en train d'être chargé aux quais.");
			choices.Add("D'accord, salut !");
			textLineEn.Add("");
			textLineEn.Add("");
			scriptNPCDial.GetText(this.textLine, this.textLineEn);
			scriptNPCDial.GetChoices(this.choices, this.choicesEn);
		}
		
		// New arrays replace the buffers after the handoff, leaving NPCDialog's copies untouched.
		// A block number above 9 adds nothing and makes no NPCDialog call.
		ClearArrays();
	}

	
	virtual public void GetReply (int choixFait) {	
		var	switch1 = this.scriptNPCDial.blocDisplayed;
		if (switch1 == 0){
			ClearArrays();
			if(choixFait == 0){Jump(1);}
				
		}else if (switch1 == 1){
			ClearArrays();
			if(choixFait == 0){Jump(2);}
			else if(choixFait == 1){Jump(2);}
				
		}else if (switch1 == 2){
			ClearArrays();
			if(choixFait == 0){Jump(3);}
				
		}else if (switch1 == 3){
			ClearArrays();
			if(choixFait == 0){Jump(4);}
				
		}else if (switch1 == 4){
			ClearArrays();
			if(choixFait == 0){Jump(5);}
				
		}else if (switch1 == 5){
			ClearArrays();
			if(choixFait == 0){Jump(6);}
				
		}else if (switch1 == 6){
			ClearArrays();
			// GameObject.Find only returns active objects, so Trigger_EquipementLit must be active
			// and hold a Trigger when the player leaves block 6; Use(false) runs before block 9 is
			// built.
			if(choixFait == 0){
				((Trigger) GameObject.Find("Trigger_EquipementLit").GetComponent(typeof(Trigger))).Use(false);
				// Skips blocks 7 and 8, which are kept for later talks.
				Jump(9);
			}
				
		}else if (switch1 == 7){
			ClearArrays();
			// Choice 0 closes the talk and keeps block 7 as the opener; choice 1 shows the recap
			// in block 8.
			if(choixFait == 0){End(7);}
			else if(choixFait == 1){Jump(8);}
				
		}else if (switch1 == 8){
			ClearArrays();
			if(choixFait == 0){End(7);}
				
		}else if (switch1 == 9){
			ClearArrays();
			if(choixFait == 0){
				// The switch and quest are recorded before End hides the dialog; this is the only
				// place the class writes to Switches.
				this.Switches.AddSwitch("pretreDebutAutorisationLeave");
				this.Switches.Quest("Add","[Quest]Statuette");
				End(7);
			}
				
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
	/// Hides the dialog, then stores nextHop as the next talk's opening block; every end here
	/// passes 7, so block 7 greets the player from then on.
	/// </summary>
	virtual public void End (int nextHop) {
		this.scriptNPCDial.Display(false);
		this.scriptNPCDial.blocDisplayed = nextHop;
		ClearArrays();
	}
}
