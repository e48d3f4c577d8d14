/*
 * Runs a well interaction as a two-bloc conversation through NPCDialog: bloc 0 while no rope is
 * tied, bloc 1 afterwards. GetText builds the options for the current bloc and GetReply acts on
 * the picked index, calling Use on this object's Trigger component to go down and closing the
 * window with End. Tying a rope needs the player's Switches to lack cordePuitSorcererMise and
 * Inventory.HasItem("corde") not to return -1; doing it sets that switch and removes the rope,
 * after which every reply stores bloc 1.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityScript.Lang;


	[System.Serializable]
	[UnityEngine.AddComponentMenu("Scripts/- Dialogues/SORCERER_Puit")]
public class SORCERER_Puit : MonoBehaviour
{
	private Switches Switches;
	private NPCDialog scriptNPCDial;
	private Emotions sEmotions;
	private NPC scriptNPC;
	private Stats sStats;
	private Inventory Inventaire;
	private UnityScript.Lang.Array textLine = new UnityScript.Lang.Array();
	private UnityScript.Lang.Array textLineEn = new UnityScript.Lang.Array();
	private int choixFait ;
	public int numberOfChoicesMax  = 4;
	private UnityScript.Lang.Array choices = new UnityScript.Lang.Array();
	private UnityScript.Lang.Array choicesEn = new UnityScript.Lang.Array();
	private UnityScript.Lang.Array endOrJump = new UnityScript.Lang.Array();
	
	/// <summary>
	/// Caches this object's components and registers this script with NPCDialog, which must be on
	/// the same object.
	/// </summary>
	public virtual void  Start (){
		scriptNPCDial = ((NPCDialog)(this.GetComponent(typeof(NPCDialog))));
		sEmotions = ((Emotions)(this.GetComponent(typeof(Emotions))));
		scriptNPCDial.sDialogue = this;
		scriptNPC = this.GetComponent(typeof(NPC)) as NPC;
		sStats = this.GetComponent(typeof(Stats)) as Stats;
		if (Application.isEditor) {
			arrRefresh = new UnityScript.Lang.Array();
		}
	}
	
	/// <summary>
	/// Set only in the editor; when Update finds it null there, Start runs again to rebuild the
	/// cached references.
	/// </summary>
	UnityScript.Lang.Array arrRefresh ;
	
	public virtual void  Update (){
		if (Application.isEditor) {
			if (arrRefresh == null) {
				Start();
			}
		}
	}
	
	/// <summary>
	/// Hands wait to the Emotions coroutine; without an Emotions component it only prints a
	/// message.
	/// </summary>
	public virtual void  SetEmotion ( float wait ,   string nameR ,   bool setAsDefault ,   float timeBeforeRevertR  ){
		if (!sEmotions) {
			print(this.name + " n'a pas de script Emotions.js");
		} else {
			StartCoroutine(sEmotions.SetEmotion(wait,nameR,setAsDefault,timeBeforeRevertR));
		}
	}
	
	public virtual void  SetEmotion ( string nameR ,   bool setAsDefault ,   float timeBeforeRevertR  ){
		if (!sEmotions) {
			print(this.name + " n'a pas de script Emotions.js");
		} else {
			sEmotions.SetEmotion(nameR,setAsDefault,timeBeforeRevertR);
		}
	}
	
	/// <summary>
	/// Caches the Switches and Inventory of the object tagged Player.
	/// </summary>
	public virtual void  GetPlayer (){
		GameObject p = GameObject.FindGameObjectWithTag("Player");
		this.Switches = (Switches)p.GetComponent("Switches");
		Inventaire = (Inventory)p.GetComponent(typeof(Inventory));
	}
	
	public virtual void  GetText (){
		if (!this.Switches || !Inventaire) {
			GetPlayer();
		}
		
		switch (scriptNPCDial.blocDisplayed)
		    {
		    
			    case 0:
			   	// Three flags, all true, one per choice: every choice of this bloc closes the
			   	// window.
			   	endOrJump.Push(true);
			   	endOrJump.Push(true);
			   	endOrJump.Push(true);
			   	textLine.Push("* Tout un réseau de tunnels semble s'étendre sous le sol *");
			   	textLine.Push("Sans une corde, je ne pourrai pas remonter par le puits.");
			   	choices.Push("[Ne rien faire]");
			   	choices.Push("[Sauter dans le puit]");
			   	// The rope option shows only while no rope is tied and the inventory holds one;
			   	// otherwise a single space is pushed so the slot stays at index 2. For example,
			   	// with the switch unset and HasItem returning -1 the third slot is blank. GetReply
			   	// repeats this test, so both must change together.
			   	if(!this.Switches.HasSwitch("cordePuitSorcererMise") && Inventaire.HasItem("corde") != -1){choices.Push("[Attacher une corde et descendre]");}else{choices.Push(" ");}
			   	textLineEn.Push("* A whole cave system seem to be spreading underground *");
			   	textLineEn.Push("Without a rope, I will not be able to come back.");
			   	choicesEn.Push("[Do nothing]");
			   	choicesEn.Push("[Jump down into the well]");
			   	if(!this.Switches.HasSwitch("cordePuitSorcererMise") && Inventaire.HasItem("corde") != -1){choicesEn.Push("[Attach a rope and climb down]");}else{choicesEn.Push(" ");}
    			scriptNPCDial.GetText(textLine, textLineEn);
    			scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);break;
    			
    			case 1:
			   	endOrJump.Push(true);
			   	endOrJump.Push(true);
			   	textLine.Push("* Tout un réseau de grottes semble s'étendre sous ce puits *");
			   	textLine.Push("* Une corde permet de remonter *");
			   	choices.Push("[Ne rien faire]");
			   	choices.Push("[Descendre dans le puits]");
			   	
			   	textLineEn.Push("* A whole cave system seems to be spreading underground *");
			   	textLineEn.Push("* A rope offers a way to climb back up *");
			   	choicesEn.Push("[Do nothing]");
			   	choicesEn.Push("[Jump down]");
    			scriptNPCDial.GetText(textLine, textLineEn);
    			scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);break;
    			default :
				break;
				
   	    }
		ClearArrays();
	}
	
	/// <summary>
	/// choixFait indexes the slots GetText pushed: at bloc 0, 0 does nothing, 1 goes down, 2 ties
	/// the rope.
	/// </summary>
	public virtual void  GetReply ( int choixFait  ){
		switch (scriptNPCDial.blocDisplayed)
	    {
	    
	    case 0:
	      ClearArrays();
	      if(choixFait == 0){
	      End(0);
	      }
	      if(choixFait == 1){
	      ((Trigger)(this.GetComponent(typeof(Trigger)))).Use();
	      End(0);
	      }
	      // The rope condition is checked again because index 2 can also be the blank slot. The
	      // switch is added and the rope removed before Trigger.Use, and bloc 1 is stored so later
	      // talks show the rope version.
	      if(choixFait == 2 && !this.Switches.HasSwitch("cordePuitSorcererMise") && Inventaire.HasItem("corde") != -1){
	      this.Switches.AddSwitch("cordePuitSorcererMise");
	            Inventaire.Remove("corde",true,false);
	      End(1);
		  ((Trigger)(this.GetComponent(typeof(Trigger)))).Use();
		  End(1);
	      }
	      else if(choixFait == 2){
	      if(this.Switches.HasSwitch("cordePuitSorcererMise") || Inventaire.HasItem("corde") == -1){
	      Jump(0);
	      }
	      }break;
	      
	    // Both replies store bloc 1 again, so once the rope is tied the well never goes back to
	    // bloc 0.
	    case 1:
	      ClearArrays();
	      if(choixFait == 0){
	      End(1);
	      }
	      if(choixFait == 1){
	      ((Trigger)(this.GetComponent(typeof(Trigger)))).Use();
	      End(1);
	      }break;
	      default :
		break;
	    }
	}
	
	/// <summary>
	/// Assigns new empty arrays, leaving the ones handed to NPCDialog untouched.
	/// </summary>
	public virtual  void  ClearArrays (){
		choices = new UnityScript.Lang.Array();
		choicesEn = new UnityScript.Lang.Array();
		endOrJump = new UnityScript.Lang.Array();
		textLine = new UnityScript.Lang.Array();
		textLineEn = new UnityScript.Lang.Array();
	}
	
	/// <summary>
	/// Stores nextHop and rebuilds its text at once, keeping the window open.
	/// </summary>
	public virtual void  Jump ( int nextHop  ){
		scriptNPCDial.blocDisplayed = nextHop;
		GetText();
	}
	
	/// <summary>
	/// Hides the window and stores nextHop for the next GetText call.
	/// </summary>
	public virtual void  End ( int nextHop  ){
		scriptNPCDial.Display(false);
		scriptNPCDial.blocDisplayed = nextHop;
		ClearArrays();
	}
	
	public virtual  void  Main (){}
}
