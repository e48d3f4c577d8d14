/*
 * Runs a camp character's conversation about a missing boy, using the player's Switches to choose
 * which options bloc 0 offers and where the talk resumes. Bloc 0 always has four slots, with a
 * single space in any slot whose condition fails so indices stay fixed, and GetReply rechecks each
 * condition; picking a blank slot rebuilds bloc 0. Asking who the boy is sets timmyEnquete and
 * leads through bloc 1 to bloc 3. While timmyEnquete is set and preuveGarde0 is not, bloc 2 leads
 * to bloc 3 the same way. Once preuveGarde0 is set, bloc 4 is offered, after which each later talk
 * opens at bloc 5.
 */
using UnityEngine;
using System;
using UnityScript.Lang;


	[System.Serializable]
	[UnityEngine.AddComponentMenu("Scripts/- Dialogues/SORCERER_femmeCampement")]
public class SORCERER_femmeCampement : MonoBehaviour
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
	/// Set only in the editor; Update reruns Start when it finds this null there.
	/// </summary>
	UnityScript.Lang.Array arrRefresh ;
	
	public virtual void  Update (){
		if (Application.isEditor) {
			if (arrRefresh == null) {
				Start();
			}
		}
	}
	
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
			   	// Flags follow the four slots; only slot 2, the goodbye whose reply calls End(0),
			   	// is true.
			   	endOrJump.Push(false);
			   	endOrJump.Push(false);
			   	endOrJump.Push(true);
			   	endOrJump.Push(false);
			   	textLine.Push("* Elle a l'air assez nerveuse *");
			   	// Sets the sad emotion while the bloc is built, not as default, with 3 passed as
			   	// the revert time; the English part below sets it again.
			   	SetEmotion("sad",false,3);
			   	textLine.Push("Je me demande bien où est passé Timmy.");
			   	if(!this.Switches.HasSwitch("timmyEnquete")){choices.Push("Qui ?");}else{choices.Push(" ");}
			    if(this.Switches.HasSwitch("timmyEnquete") && !this.Switches.HasSwitch("preuveGarde0")){choices.Push("Ah oui, c'est le garçon qui a disparu, c'est ça ?");}else{choices.Push(" ");}
			    choices.Push("Je dois partir");
			   	if(this.Switches.HasSwitch("preuveGarde0")){choices.Push("Ah oui, lui, le cuistot en a fait un ragoût");}else{choices.Push(" ");}
			   	
			   	textLineEn.Push("* She seems to be nervous *");
			   	SetEmotion("sad",false,3);
			   	textLineEn.Push("I wonder where's Timmy.");
			   	if(!this.Switches.HasSwitch("timmyEnquete")){choicesEn.Push("Who?");}else{choicesEn.Push(" ");}
			    if(this.Switches.HasSwitch("timmyEnquete") && !this.Switches.HasSwitch("preuveGarde0")){choicesEn.Push("Ah, that boy who disappeared, am I right?");}else{choicesEn.Push(" ");}
			    choicesEn.Push("I have to go");
			   	if(this.Switches.HasSwitch("preuveGarde0")){choicesEn.Push("Ah yes, the cook turned him into a stew");}else{choicesEn.Push(" ");}
			   	
    			scriptNPCDial.GetText(textLine, textLineEn);
    			scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);break;
    			
    			// Blocs 1 and 2 differ only in wording for the two entry questions; both lead to
    			// bloc 3.
    			case 1:
			   	endOrJump.Push(false);
			   	textLine.Push("Timmy, il a disparu en allant chercher du bois.");
			   	textLine.Push("C'est un sale gamin, mais je crains pour ma vie maintenant.");
			   	choices.Push("Une idée sur ce qui a pu lui arriver ?");
    			
			   	textLineEn.Push("Timmy, he went missing last time he went fetching wood.");
			   	textLineEn.Push("I hate the kid, but now I fear for my own safety.");
			   	choicesEn.Push("Any idea on what could've happened to him?");
    			scriptNPCDial.GetText(textLine, textLineEn);
    			scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);break;
    			
    			case 2:
			   	endOrJump.Push(false);
			   	textLine.Push("Oui. il a disparu en allant chercher du bois.");
			   	textLine.Push("C'était un sale gamin mais j'ai peur pour ma vie maintenant.");
			   	choices.Push("Une idée sur ce qui a pu lui arriver ?");
    			
			   	textLineEn.Push("Yes. He went missing last time he went fetching wood.");
			   	textLineEn.Push("I did hate the kid, but now I'm afraid for my own safety.");
			   	choicesEn.Push("Any idea on what could've happened to him?");
    			scriptNPCDial.GetText(textLine, textLineEn);
    			scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);break;
    			
    			case 3:
			   	// Single true flag: the reply closes the window and stores bloc 0.
			   	endOrJump.Push(true);
			   	textLine.Push("La dernière fois que je l'ai vu il se dirigeait vers les égouts.");
			   	SetEmotion("sad",false,3);
			   	textLine.Push("Il y a pas mal de monstres par-là mais on aurait retrouvé le corps si c'était eux.");
			   	choices.Push("D'accord");
    			
			   	textLineEn.Push("Last time I saw him, he was heading towards the sewers.");
			   	SetEmotion("sad",false,3);
			   	textLineEn.Push("A lot of monsters are roaming around there, but we would have found the body if they were responsible.");
			   	choicesEn.Push("Alright");
    			scriptNPCDial.GetText(textLine, textLineEn);
    			scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);break;
    			
    			// Reached only from the stew answer; its reply stores bloc 5, and bloc 5 stores 5
    			// again, so bloc 0 is not shown after this.
    			case 4:
			   	endOrJump.Push(true);
			   	textLine.Push("Ouf ! Quel soulagement !");
			   	SetEmotion("happy",false,3);
			   	textLine.Push("Je ne devrai plus passer mon temps à surveiller mes arrières.");
			   	choices.Push("L'empathie n'est pas trop votre fort je crois...");
			   	
			   	textLineEn.Push("Phew! What a relief!");
			   	SetEmotion("happy",false,3);
			   	textLineEn.Push("I won't have to watch my back all the time anymore, now.");
			   	choicesEn.Push("Empathy isn't your thing, I guess...");
    			scriptNPCDial.GetText(textLine, textLineEn);
    			scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);break;
    			
    			case 5:
			   	endOrJump.Push(true);
			   	textLine.Push("Pfiouuu, qu'est-ce que je me sens bien !");
			   	SetEmotion("happy",false,3);
			   	textLine.Push("Je suis si contente qu'aucun tueur fou ne rôde.");
			   	choices.Push("C'est toujours appréciable, oui");
			   	
			   	textLineEn.Push("Phew! I feel so good!");
			   	SetEmotion("happy",false,3);
			   	textLineEn.Push("I'm so happy no mad killer is running around.");
			   	choicesEn.Push("Always a pleasure, that's for sure");
    			scriptNPCDial.GetText(textLine, textLineEn);
    			scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);break;
    			default :
				break;
				
   	    }
		ClearArrays();
	}
	
	/// <summary>
	/// choixFait is the slot index pushed in GetText; at bloc 0 it is always 0 to 3 because blank
	/// slots keep their positions.
	/// </summary>
	public virtual void  GetReply ( int choixFait  ){
		switch (scriptNPCDial.blocDisplayed)
	    {
	    
	    case 0:
	      ClearArrays();
	      // Adding timmyEnquete is what swaps slot 0 for slot 1 the next time bloc 0 is built; the
	      // else-if branch handles a blank slot 0 by rebuilding bloc 0.
	      if(choixFait == 0 && !this.Switches.HasSwitch("timmyEnquete")){
	            this.Switches.AddSwitch("timmyEnquete");
	      Jump(1);
	      }
	      else if(choixFait == 0 && this.Switches.HasSwitch("timmyEnquete")){
	      Jump(0);
	      }
	      
	      // Mirrors the condition that shows slot 1; if either part fails, the slot was blank and
	      // bloc 0 is rebuilt.
	      if(choixFait == 1 && this.Switches.HasSwitch("timmyEnquete") && !this.Switches.HasSwitch("preuveGarde0")){
	      Jump(2);
	      }
	      else if(choixFait == 1){
	      if(!this.Switches.HasSwitch("timmyEnquete") || this.Switches.HasSwitch("preuveGarde0")){
	      Jump(0);
	      }
	      }
	      
	      
	      if(choixFait == 2){
	      End(0);
	      }
	      
	      // The stew answer only counts when preuveGarde0 is set, matching the slot shown in
	      // GetText.
	      if(choixFait == 3 && this.Switches.HasSwitch("preuveGarde0")){
	      Jump(4);
	      }
	      else if(choixFait == 3 && !this.Switches.HasSwitch("preuveGarde0")){
	      Jump(0);
	      }break;
	      
	    case 1:
	      ClearArrays();
	      if(choixFait == 0){
	      Jump(3);
	      }break;
	      
	      case 2:
	      ClearArrays();
	      if(choixFait == 0){
	      Jump(3);
	      }break;
	      
	      case 3:
	      ClearArrays();
	      if(choixFait == 0){
	      End(0);
	      }break;
	      
	      case 4:
	      ClearArrays();
	      if(choixFait == 0){
	      End(5);
	      }break;
	      
	      case 5:
	      ClearArrays();
	      if(choixFait == 0){
	      End(5);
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
