/*
 * Runs a scripted conversation whose steps are numbered blocs, with the current bloc kept in
 * NPCDialog.blocDisplayed. GetText reads the current bloc, fills parallel French and English text,
 * choice and flag arrays, hands them to NPCDialog and then discards them. GetReply receives the
 * index of the picked choice and either moves to another bloc with Jump, which rebuilds the text
 * at once, or closes the window with End, which only stores the bloc to build next. The path runs
 * 0, 1, 2, 3, then 6 directly or through 5, then 4, whose only choice starts the boss coroutine
 * and leaves bloc 6 stored.
 */
using UnityEngine;
using System;
using UnityScript.Lang;


	[System.Serializable]
	[UnityEngine.AddComponentMenu("Scripts/- Dialogues/SORCERER_PretreOeil")]
public class SORCERER_PretreOeil : MonoBehaviour
{
	/// <summary>
	/// Switches and Inventaire belong to the player object; GetText fetches them through GetPlayer
	/// whenever either is missing.
	/// </summary>
	private Switches Switches;
	private NPCDialog scriptNPCDial;
	private Emotions sEmotions;
	private NPC scriptNPC;
	private Stats sStats;
	private Inventory Inventaire;
	/// <summary>
	/// Filled together with textLineEn, choices, choicesEn and endOrJump in one GetText pass;
	/// entries at the same index in the two languages describe the same line or choice.
	/// </summary>
	private UnityScript.Lang.Array textLine = new UnityScript.Lang.Array();
	private UnityScript.Lang.Array textLineEn = new UnityScript.Lang.Array();
	private int choixFait ;
	public int numberOfChoicesMax  = 4;
	private UnityScript.Lang.Array choices = new UnityScript.Lang.Array();
	private UnityScript.Lang.Array choicesEn = new UnityScript.Lang.Array();
	/// <summary>
	/// One flag per choice, in choice order; in this script only bloc 4 pushes true, and bloc 4 is
	/// the only bloc whose reply calls End instead of Jump.
	/// </summary>
	private UnityScript.Lang.Array endOrJump = new UnityScript.Lang.Array();
	
	/// <summary>
	/// Caches this object's components and registers this script as the dialogue NPCDialog works
	/// with; NPCDialog must be on the same object, since its reference is used at once.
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
	/// Set only in the editor. Unity does not serialize this private field, so it can read null
	/// again without Start having run, such as after a script reload; Update then reruns Start to
	/// rebuild the cached references.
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
	/// Passes wait on to the Emotions coroutine; without an Emotions component it only prints a
	/// message with the object's name and changes nothing.
	/// </summary>
	public virtual void  SetEmotion ( float wait ,   string nameR ,   bool setAsDefault ,   float timeBeforeRevertR  ){
		if (!sEmotions) {
			print(this.name + " n'a pas de script Emotions.js");
		} else {
			StartCoroutine(sEmotions.SetEmotion(wait,nameR,setAsDefault,timeBeforeRevertR));
		}
	}
	
	/// <summary>
	/// Calls Emotions directly instead of as a coroutine, with the same missing-component fallback
	/// as the overload above.
	/// </summary>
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
		
		// A bloc with no case, such as 7, pushes nothing and calls neither NPCDialog method.
		switch (scriptNPCDial.blocDisplayed)
		    {
		    
			    case 0:
			   	endOrJump.Push(false);
			   	textLine.Push("Ah ! Te voilà toi !");
			   	textLine.Push("Dis donc, t'en a mis du temps...");
			   	choices.Push("Hein ? On se connait ?");
			   	textLineEn.Push("Ah! Here you are!");
			   	textLineEn.Push("You took your time, did you?");
			   	choicesEn.Push("Huh? Do I know you?");
    			scriptNPCDial.GetText(textLine, textLineEn);
    			scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);break;
    			
    			case 1:
			   	endOrJump.Push(false);
			   	textLine.Push("Oui ! Ça fait un moment que je garde un oeil sur toi...");
			   	textLine.Push("..et sur ta petite troupe d'aventuriers de seconde zone bien évidemment.");
			   	choices.Push("D'accord, bon, donnez-moi l'Oeil !");
			   	textLineEn.Push("Yes! I've been keeping an eye on you for some time now...");
			   	textLineEn.Push("You and your little group of mediocre adventurers, of course.");
			   	choicesEn.Push("Alright, well... Give me the Eye!");
    			scriptNPCDial.GetText(textLine, textLineEn);
    			scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);break;
    			
    			case 2:
			   	endOrJump.Push(false);
			   	textLine.Push("Parce que tu crois vraiment que je vais abandonner l'oeuvre de ma vie aussi facilement ?");
			   	textLine.Push("Allez, dégage d'ici, ce serait dommage d'abîmer ta jolie petite tenue.");
			   	choices.Push("Je ne partirai pas sans la Relique !");
			   	textLineEn.Push("Did you really think I was going to forfeit the work of my whole life that easily?");
			   	textLineEn.Push("Get out of here. It would be a pity to damage your beautiful equipment.");
			   	choicesEn.Push("I am not leaving without the Relic");
    			scriptNPCDial.GetText(textLine, textLineEn);
    			scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);break;
    			
    			// The only bloc with two choices, so it pushes two flags; in GetReply index 0
    			// leads to bloc 6 and index 1 to bloc 5.
    			case 3:
			   	endOrJump.Push(false);
			   	endOrJump.Push(false);
			   	textLine.Push("AH AH AH ! T'es aveugle ou quoi ?");
			   	textLine.Push("L'Oeil m'appartient, et je ne compte pas partager !");
			   	choices.Push("Moi non plus...");
			   	choices.Push("Même pas contre un peu d'or ? Alleeeeez...");
			   	textLineEn.Push("Ah! Are you blind or something?");
			   	textLineEn.Push("The Eye is MINE, and I don't plan to share it.");
			   	choicesEn.Push("Me neither...");
			   	choicesEn.Push("Not even for some gold, come ooooon...");
    			scriptNPCDial.GetText(textLine, textLineEn);
    			scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);break;
    			
    			// Its single flag is true and its reply closes the window instead of jumping.
    			case 4:
			   	endOrJump.Push(true);
			   	textLine.Push("Nenoeil !");
			   	textLine.Push("Attaque !");
			   	choices.Push("[L'Oeil croise votre regard et le sol semble se dérober sous vos pieds]");
			   	textLineEn.Push("Eye!");
			   	textLineEn.Push("Attack! Glare!");
			   	choicesEn.Push("[You make eye contact with... well, the Eye. The ground seems to collapse under your feet]");
    			scriptNPCDial.GetText(textLine, textLineEn);
    			scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);break;
    			
    			case 5:
			   	endOrJump.Push(false);
			   	textLine.Push("...");
			   	textLine.Push("....");
			   	choices.Push("Oui bon, j'aurai essayé");
			   	textLineEn.Push("...");
			   	textLineEn.Push("....");
			   	choicesEn.Push("Well, at least I tried");
    			scriptNPCDial.GetText(textLine, textLineEn);
    			scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);break;
    			
    			case 6:
			   	endOrJump.Push(false);
			   	textLine.Push("...");
			   	textLine.Push("J'en ai assez !");
			   	choices.Push("...");
			   	textLineEn.Push("...");
			   	textLineEn.Push("Enough!");
			   	choicesEn.Push("...");
    			scriptNPCDial.GetText(textLine, textLineEn);
    			scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);break;
    			default :
				break;
				
   	    }
		// Runs after NPCDialog has received the arrays, so the next bloc starts from empty ones.
		ClearArrays();
	}
	
	/// <summary>
	/// choixFait is the position of the picked choice in the arrays GetText pushed; an index a bloc
	/// has no branch for, such as 1 at bloc 0, only clears the arrays and leaves the bloc
	/// unchanged.
	/// </summary>
	public virtual void  GetReply ( int choixFait  ){
		switch (scriptNPCDial.blocDisplayed)
	    {
	    
	    case 0:
	      ClearArrays();
	      if(choixFait == 0){
	      Jump(1);}break;
	      
	    case 1:
	      ClearArrays();
	      if(choixFait == 0){
	      Jump(2);}break;
	      
	    case 2:
	      ClearArrays();
	      if(choixFait == 0){
	      Jump(3);
	        }break;
	        
	    case 3:
	      ClearArrays();
	      if(choixFait == 0){
	      Jump(6);}
	      if(choixFait == 1){
	      Jump(5);
	      }break;
	      
	      case 4:
	      ClearArrays();
	      // Starts TeleportPlayer on the BossOeil of the child named Oeil, then closes the window
	      // with bloc 6 stored, so the next talk goes 6 then straight back to 4.
	      if(choixFait == 0){StartCoroutine(((BossOeil)(this.transform.Find("Oeil").GetComponent(typeof(BossOeil)))).TeleportPlayer());	      End(6);
}break;
	      
	      case 5:
	      ClearArrays();
	      if(choixFait == 0){
	      Jump(6);
	      }break;
	      
	      case 6:
	      ClearArrays();
	      if(choixFait == 0){
	      Jump(4);
	      }break;
	      default :
		break;
	    }
	}
	
	/// <summary>
	/// Assigns new empty arrays rather than emptying the old ones in place, so arrays already
	/// handed to NPCDialog keep their contents.
	/// </summary>
	public virtual  void  ClearArrays (){
		choices = new UnityScript.Lang.Array();
		choicesEn = new UnityScript.Lang.Array();
		endOrJump = new UnityScript.Lang.Array();
		textLine = new UnityScript.Lang.Array();
		textLineEn = new UnityScript.Lang.Array();
	}
	
	/// <summary>
	/// Stores nextHop and rebuilds its text immediately, so the window stays open on the new bloc.
	/// </summary>
	public virtual void  Jump ( int nextHop  ){
		scriptNPCDial.blocDisplayed = nextHop;
		GetText();
	}
	
	/// <summary>
	/// Hides the window and stores nextHop as the bloc the next GetText call will build.
	/// </summary>
	public virtual void  End ( int nextHop  ){
		scriptNPCDial.Display(false);
		scriptNPCDial.blocDisplayed = nextHop;
		ClearArrays();
	}
	
	public virtual  void  Main (){}
}
