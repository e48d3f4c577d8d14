/*
 * Runs a short conversation for another NPC using the same block scheme: GetText fills French and
 * English lines, choices and per-choice end flags for NPCDialog's blocDisplayed, and GetReply
 * moves between blocks with Jump or closes with End. Each block offers a single choice, index 0.
 * The path runs 0, 1, 3, 2, then ends at 4, and block 4 Ends at 4 again, so every later talk
 * repeats its lines. Player components are looked up on the first GetText.
 */
using System;
using UnityEngine;
using Array = UnityScript.Lang.Array;

[System.Serializable]
[AddComponentMenu("Scripts/- Dialogues/SORCERER_hommeCampement")]
public class SORCERER_hommeCampement : MonoBehaviour {
	private Switches Switches;
	private NPCDialog scriptNPCDial;
	private Emotions sEmotions;
	private NPC scriptNPC;
	private Stats sStats;
	
	private Inventory Inventaire;
	
	private Array textLine = new Array();
	private Array textLineEn = new Array();
	
	private int choixFait = 0;
	public int numberOfChoicesMax = 4;
	private Array choices = new Array();
	private Array choicesEn = new Array();
	
	/// <summary>
	/// One flag per choice: true in blocks 2 and 4, the two whose reply calls End, and false where
	/// the reply Jumps.
	/// </summary>
	private Array endOrJump = new Array();
	
	private Array arrRefresh;
	
	public virtual void Start(){
		scriptNPCDial = (NPCDialog) GetComponent(typeof(NPCDialog));
		sEmotions = (Emotions) GetComponent(typeof(Emotions));
		// Registers this component as NPCDialog's sDialogue; the block number lives on NPCDialog.
		scriptNPCDial.sDialogue = this;
		scriptNPC = (NPC) GetComponent(typeof(NPC));
		sStats = (Stats) GetComponent(typeof(Stats));
		if (Application.isEditor) arrRefresh = new Array();
	}
	
	/// <summary>
	/// In the editor, a null arrRefresh means Start's setup has to be rebuilt, so Start runs again;
	/// outside the editor this does nothing.
	/// </summary>
	public virtual void Update(){ if (Application.isEditor && arrRefresh==null) Start();}
	
	public virtual void SetEmotion(float wait, String nameR, bool setAsDefault, float timeBeforeRevertR){
		if (!sEmotions){
			print(name + " n'a pas de script Emotions.js");
			return;
		}
		StartCoroutine(sEmotions.SetEmotion(wait, nameR, setAsDefault, timeBeforeRevertR));
	}
	
	public virtual void SetEmotion(String nameR, bool setAsDefault, float timeBeforeRevertR){
		if (!sEmotions){
			print(name + " n'a pas de script Emotions.js");
			return;
		}
		sEmotions.SetEmotion(nameR, setAsDefault, timeBeforeRevertR);
	}
	
	public virtual void GetPlayer(){
		var go = GameObject.FindGameObjectWithTag("Player");
		Switches = (Switches) go.GetComponent("Switches");
		Inventaire = (Inventory) go.GetComponent(typeof(Inventory));
	}
	
	public virtual void GetText(){
		// Looks up the player only when a reference is missing; this conversation's blocks use
		// neither reference, but GetPlayer still expects a Player-tagged object.
		if (!Switches || !Inventaire){
			GetPlayer();		
		}
		switch (scriptNPCDial.blocDisplayed) {
			case 0:
				endOrJump.Push(false);
					textLine.Push("Je connais plein de choses sur ce campement... Au moins 15 !");
					textLine.Push("La quinzième va vous étonner !");
					choices.Push("Heu, non. Ça ira.");
					SetEmotion("happy", false, 3);
				
					textLineEn.Push("I know a lot of things about this place... At least 15!");
					textLineEn.Push("The 15th will amaze you!");
					choicesEn.Push("Huh, no thanks.");
					SetEmotion("happy", false, 3);
					scriptNPCDial.GetText(textLine, textLineEn);
					scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);
			break;
			case 1:
				endOrJump.Push(false);
					textLine.Push("Hein ?! Mais tu ne veux pas savoir les histoires du camp ?");
					textLine.Push("A 19 ans seulement, découvres ce qu'Ilda a fait.");
					choices.Push("Non mais ça suffit, je ne me ferai pas avoir");
				
					textLineEn.Push("But... Don't you want to know the stories about this camp?");
					textLineEn.Push("At only 19, discover what Ilda did, you'll be shocked!");
					choicesEn.Push("That's enough, I will not be fooled");
					scriptNPCDial.GetText(textLine, textLineEn);
					scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);
			break;
			case 2:
				// Reached from block 3, not block 1; its reply Ends the talk and stores block 4.
				endOrJump.Push(true);
					textLine.Push("Mais... mais... * Il semble au bord des larmes*");
					textLine.Push("Tu ne veux pas savoir quel héros de jeu de rôle tu es ?");
					choices.Push("Pffft...");
				
					textLineEn.Push("But... But... * He's nearly crying *");
					textLineEn.Push("Don't you want to know which role-playing hero you are?");
					choicesEn.Push("*Sigh*");
					scriptNPCDial.GetText(textLine, textLineEn);
					scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);
			break;
			case 3:
				endOrJump.Push(false);
					textLine.Push("Voici 5 faits étonnants sur les ninjas.");
					textLine.Push("Le cinquième va te faire pleurer.");
					choices.Push("Je devrais probablement partir");
				
					textLineEn.Push("Here are five facts about ninjas.");
					textLineEn.Push("The fifth one will make you cry.");
					choicesEn.Push("I should go now");
					scriptNPCDial.GetText(textLine, textLineEn);
					scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);
			break;
			case 4:
				endOrJump.Push(true);
					textLine.Push("Pssst !");
					textLine.Push("Viens découvrir les femmes mature de ta région !");
					choices.Push("Nan mais ça suffit !");
				
					textLineEn.Push("Pssst! Over here!");
					textLineEn.Push("Wanna meet the mature women of your region?");
					choicesEn.Push("ENOUGH!");
					scriptNPCDial.GetText(textLine, textLineEn);
					scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);
			break;
		}
		
		// New arrays are assigned, so the ones just handed to NPCDialog are not emptied by this
		// class.
		ClearArrays();
	}
	
	/// <summary>
	/// choixFait indexes the single choice GetText built for the same block; any index other than 0
	/// leaves the block unchanged.
	/// </summary>
	public virtual void GetReply(int choixFait){
		switch (scriptNPCDial.blocDisplayed) {
			case 0:
				ClearArrays();
				if (choixFait == 0) Jump(1);
			break;
			case 1:
				ClearArrays();
				// Block 1 skips to 3, and block 2 only comes after 3, once the sad emotion has
				// been set.
				if (choixFait == 0) Jump(3);
			break;
			case 2:
				ClearArrays();
				if (choixFait == 0) End(4);
			break;
			case 3:
				ClearArrays();
				if (choixFait == 0) {
					SetEmotion("sad", false, 3);
					Jump(2);
				}
			break;
			case 4:
				ClearArrays();
				// End(4) from both blocks 2 and 4 parks the talk at 4, so each later conversation
				// shows block 4 and closes again.
				if (choixFait == 0) End(4);
			break;
		}
	}
	
	public virtual void ClearArrays(){
		choices = new Array();
		choicesEn = new Array();
		endOrJump = new Array();
		textLine = new Array();
		textLineEn = new Array();
	}
	
	/// <summary>
	/// Stores the next block and builds it at once, keeping the dialog open.
	/// </summary>
	public virtual void Jump(int nextHop){
		scriptNPCDial.blocDisplayed = nextHop;
		GetText();
	}
	
	/// <summary>
	/// Hides the dialog and stores nextHop, which is only built on the next GetText.
	/// </summary>
	public virtual void End(int nextHop){
		scriptNPCDial.Display(false);
		scriptNPCDial.blocDisplayed = nextHop;
		ClearArrays();
	}
}
