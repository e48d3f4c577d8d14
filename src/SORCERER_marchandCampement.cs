/*
 * Drives a branching conversation in French and English for one NPC, keyed by the integer
 * blocDisplayed on the sibling NPCDialog component. Start registers this script with NPCDialog as
 * its sDialogue. GetText then fills matching French and English line and choice arrays for the
 * current bloc, plus one flag per choice. It passes them to NPCDialog and swaps in fresh arrays.
 * GetReply takes the index of the picked choice, may change player switches, quests or the NPC's
 * emotion, and then calls Jump, which sets a new bloc and builds its text at once, or End, which
 * hides the dialog and stores the bloc to open with next time.
 */
using UnityEngine;

[System.Serializable]

[AddComponentMenu("Scripts/- Dialogues/SORCERER_marchandCampement")]
public class SORCERER_marchandCampement : MonoBehaviour
{
	
	/// <summary>
	/// Lives on the player object and stays null until GetPlayer runs. GetText reads the
	/// roueMarchandReparee and mageCageSauve switches from it, and GetReply writes quests and
	/// switches through it.
	/// </summary>
	private Switches Switches;
	
	private NPCDialog scriptNPCDial;
	private Emotions sEmotions;
	private NPC scriptNPC;
	private Stats sStats;
	private Inventory Inventaire;
	
	/// <summary>
	/// Two lines per bloc are pushed here, and textLineEn receives the matching English lines in
	/// the same order, so index i of both arrays is the same sentence.
	/// </summary>
	private UnityScript.Lang.Array textLine = new UnityScript.Lang.Array();
	private UnityScript.Lang.Array textLineEn = new UnityScript.Lang.Array();
	private int choixFait;
	
	public int numberOfChoicesMax = 4;
	/// <summary>
	/// choices, choicesEn and endOrJump are parallel: entry i of each describes the same choice. In
	/// this script endOrJump is true exactly on the choices whose GetReply branch calls End, and
	/// false on those that call Jump.
	/// </summary>
	private UnityScript.Lang.Array choices = new UnityScript.Lang.Array();
	private UnityScript.Lang.Array choicesEn = new UnityScript.Lang.Array();
	private UnityScript.Lang.Array endOrJump = new UnityScript.Lang.Array();
	/// <summary>
	/// Only assigned in Start, and only when running in the editor, so Update can use a null value
	/// as a sign that Start has not run for the current field state.
	/// </summary>
	private UnityScript.Lang.Array arrRefresh;
	
	/// <summary>
	/// GetComponent returns null when a component is absent, so NPCDialog must be on the same
	/// GameObject or the sDialogue assignment below throws. Emotions may be missing, which the
	/// SetEmotion overloads handle by printing a message.
	/// </summary>
	public virtual void Start(){
			
		scriptNPCDial = (NPCDialog) GetComponent(typeof(NPCDialog));
		
		sEmotions = (Emotions) GetComponent(typeof(Emotions));
		scriptNPCDial.sDialogue = this;
			
		scriptNPC = (NPC) GetComponent(typeof(NPC));
		sStats = (Stats) GetComponent(typeof(Stats));
		
		if(Application.isEditor)	arrRefresh = new UnityScript.Lang.Array();
	}
	
	public virtual void Update(){
		// In the editor, if the marker is null, Start runs again to re-fetch the component
		// references before any dialogue call uses them.
		if(Application.isEditor && arrRefresh == null)	Start();
	}
	
	/// <summary>
	/// The delayed overload runs Emotions.SetEmotion as a coroutine started on this component, so
	/// the wait happens across frames without blocking GetReply.
	/// </summary>
	public virtual void SetEmotion(float wait, string nameR, bool setAsDefault, float timeBeforeRevertR){
		if(!sEmotions)	print(this.name + " n'a pas de script Emotions.js");
		else	StartCoroutine(	sEmotions.SetEmotion(wait, nameR, setAsDefault, timeBeforeRevertR) );
	}
	
	/// <summary>
	/// This immediate overload is the one GetReply uses. For example, SetEmotion("sad", false, 3)
	/// shows the sad emotion without making it the default, with a revert time of 3 passed through.
	/// </summary>
	public virtual void SetEmotion(string nameR, bool setAsDefault, float timeBeforeRevertR){
		if(!sEmotions)	print(this.name + " n'a pas de script Emotions.js");
		else	sEmotions.SetEmotion(nameR, setAsDefault, timeBeforeRevertR);
	}
	
	/// <summary>
	/// Expects a GameObject tagged "Player" carrying the Switches and Inventory components. Both
	/// references are cached in fields for later GetText and GetReply calls.
	/// </summary>
	public virtual void GetPlayer(){
		GameObject player = GameObject.FindGameObjectWithTag("Player");
		this.Switches = (Switches) player.GetComponent("Switches");
		Inventaire = (Inventory) player.GetComponent(typeof(Inventory));
	}
	
	
	
	public virtual void GetText(){
	
	// Fetches the player references lazily on the first call that finds either one missing. Blocs
	// 6, 7 and 11 read Switches while building their choices.
	if(!this.Switches || !Inventaire)	GetPlayer();
	
	
	// Each case pushes two NPC lines per language, then the choices and one endOrJump flag per
	// choice, and finally hands all five arrays to NPCDialog. The arrays start empty because every
	// path that reaches GetText has just cleared them.
	switch(this.scriptNPCDial.blocDisplayed){
		case 0 :
			endOrJump.Push(false);
			textLine.Push("Brrr... Quel froid de canard.");
			textLine.Push("J'aimerais tellement être au chaud à la taverne.");
			choices.Push("La taverne du Sanglion Grognon ? C\'est pas très loin");
			
			textLineEn.Push("Brrr! It's freezing out there!");
			textLineEn.Push("I wish I was at that cozy tavern already.");
			choicesEn.Push("The Grumpy Boarlion inn? That's not far from here");
			scriptNPCDial.GetText(textLine, textLineEn);
			scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);
		break;
		case 1 :
			endOrJump.Push(false);
			textLine.Push("Oui, je sais. Je pourrais sans doute m'y rendre rapidement à pied...");
			textLine.Push("Si ma charette était en état.");
			choices.Push("Tiens oui, vous avez cassé une roue ?");
			
			textLineEn.Push("Yes, I know. I could probably reach it quickly on foot.");
			textLineEn.Push("If my cart wasn't so damaged.");
			choicesEn.Push("Oh, yeah, did you break a wheel?");
			scriptNPCDial.GetText(textLine, textLineEn);
			scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);
		break;
		case 2 :
			endOrJump.Push(false);
			textLine.Push("Cassé, c'est vite dit. La nuit passée, si je puis dire, une meute de loups affamés nous a attaqués.");
			textLine.Push("Je pense pas qu'ils étaient très malins parce qu'ils n'ont mangé que la roue de mon chariot.");
			choices.Push("C'est pas de bol ça !");
			
			textLineEn.Push("Broken, ah! Last night, well, hours ago I mean, a pack of hungry wolves attacked us.");
			textLineEn.Push("They didn't appear to be too clever because they only ate my cart's wheel...");
			choicesEn.Push("Bad luck...");
			scriptNPCDial.GetText(textLine, textLineEn);
			scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);
		break;
		case 3 :
			endOrJump.Push(false);
			textLine.Push("Je te le fais pas dire.");
			textLine.Push("Et ce genre d'ennuis, ça m'arrive tout le temps depuis que je possède cet étrange grimoire.");
			choices.Push("Un grimoire ?");
			
			textLineEn.Push("You don't say!");
			textLineEn.Push("That kind of stuff happens to me ALL THE TIME. Since I own this old grimoire.");
			choicesEn.Push("Grimoire?");
			scriptNPCDial.GetText(textLine, textLineEn);
			scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);
		break;
		case 4 :
			endOrJump.Push(false);
			textLine.Push("Oui, un vieux bouquin magique que j'ai trouvé près du lac.");
			textLine.Push("Enfin bref, j'en étais où ? Ah oui, ma roue !");
			choices.Push("Heu... Mais... Le grimoire ?");
			
			textLineEn.Push("Yeah, an old magic book I found near the lake.");
			textLineEn.Push("Anyway! Where was I? Ah, my wheel!");
			choicesEn.Push("Huh, but... The grimoire?");
			scriptNPCDial.GetText(textLine, textLineEn);
			scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);
		break;
		case 5 :
			endOrJump.Push(false);
			textLine.Push("*Il continue sans écouter* Ça devrait être assez facile à réparer.");
			textLine.Push("Tu as déjà réparé des trucs, pas vrai ?");
			choices.Push("Oui oui, je sais, il suffit de taper dessus avec un marteau");
			textLineEn.Push("* He's not listening * That should be quite easy to fix.");
			textLineEn.Push("You've already repaired things, haven't you?");
			choicesEn.Push("Yeah, yeah, I know, I just have to hit it with a hammer");
			scriptNPCDial.GetText(textLine, textLineEn);
			scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);
		break;
		case 6 :
			// Two flags for two choices: choice 0 ends the talk and choice 1 continues. The second
			// choice only has real text when the wheel is repaired.
			endOrJump.Push(true);
			endOrJump.Push(false);
			textLine.Push("Bon bah tu sais ce qu'il te reste à faire.");
			textLine.Push("Trouve un marteau et donne quelque coups sur cette maudite roue.");
			choices.Push("D\'accord");
			// When the switch is missing a single-space placeholder is pushed instead, so choice
			// slots keep their positions and index 1 still means the second choice in GetReply.
			if(this.Switches.HasSwitch("roueMarchandReparee"))	choices.Push("Je m'en suis déjà chargé !");
			else	choices.Push(" ");
			
			textLineEn.Push("Well, you know what you have to do, then.");
			textLineEn.Push("Find a hammer and give some blows to that cursed wheel.");
			choicesEn.Push("Alright!");
			if(this.Switches.HasSwitch("roueMarchandReparee"))	choicesEn.Push("Already done!");
			else	choicesEn.Push(" ");
			scriptNPCDial.GetText(textLine, textLineEn);
			scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);
		break;
		case 7 :
			// Three slots whose second and third texts depend on the same switch in opposite ways.
			// With the wheel repaired, slot 1 reads "Roue réparée !" and slot 2 is a blank;
			// without it, slot 1 is blank and slot 2 asks how to fix it.
			endOrJump.Push(true);
			endOrJump.Push(false);
			endOrJump.Push(false);
			textLine.Push("Hey, tant que tu y es, jette un oeil à ma marchandise.");
			textLine.Push("J'ai la flemme de tout sortir ici dans la neige mais ça peut déjà servir.");
			choices.Push("D\'accord, d\'accord");
			if(this.Switches.HasSwitch("roueMarchandReparee"))	choices.Push("Roue réparée !");
			else	choices.Push(" ");
			if(!this.Switches.HasSwitch("roueMarchandReparee"))	choices.Push("Vous pouvez me rappeller comment réparer votre roue ?");
			else	choices.Push(" ");
			
			textLineEn.Push("Hey! While you're at it, take a look at my marchandise.");
			textLineEn.Push("I'm too tired to take everything out, here in the snow but these things could be useful to you.");
			choicesEn.Push("Okay");
			if(this.Switches.HasSwitch("roueMarchandReparee"))	choicesEn.Push("Fixed your wheel!");
			else	choicesEn.Push(" ");
			if(!this.Switches.HasSwitch("roueMarchandReparee"))	choicesEn.Push("How can I fix the wheel again? I forgot");
			else	choicesEn.Push(" ");
			scriptNPCDial.GetText(textLine, textLineEn);
			scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);
		break;
		case 8 :
			endOrJump.Push(false);
			textLine.Push("Pfiouuu, merci beaucoup, je te dois une fière chandelle.");
			textLine.Push("Bon, je vais me préparer pour le trajet.");
			choices.Push("Peut-être avec de la marchandise gratuite ?");
			
			textLineEn.Push("Phew! Thanks a lot. I owe you.");
			textLineEn.Push("How could I ever thank you?");
			choicesEn.Push("Maybe with... free stuff?");
			scriptNPCDial.GetText(textLine, textLineEn);
			scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);
		break;
		case 9 :
			endOrJump.Push(true);
			textLine.Push("Passe me voir à l'auberge quand t'auras le temps.");
			textLine.Push("Je te montrerai le reste de mon stock.");
			choices.Push("Pas de soucis");
			
			textLineEn.Push("Come see me at the inn, when you have the time.");
			textLineEn.Push("I'll show you the rest of my stock.");
			choicesEn.Push("Sure!");
			scriptNPCDial.GetText(textLine, textLineEn);
			scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);
		break;
		case 10 :
			endOrJump.Push(true);
			textLine.Push("*Il semble vous juger pour voir si vous rigolez ou si vous êtes juste un idiot*");
			textLine.Push("Ben... tu tapes dessus avec un marteau évidemment.");
			choices.Push("Évidemment...");
			
			textLineEn.Push("* He seems to judge you, trying to see if you're kidding or you're just an idiot *");
			textLineEn.Push("Well, you hit it with a hammer, obviously.");
			choicesEn.Push("Obviously...");
			scriptNPCDial.GetText(textLine, textLineEn);
			scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);
		break;
		case 11 :
			endOrJump.Push(true);
			endOrJump.Push(false);
			endOrJump.Push(false);
			textLine.Push("Tiens, un visage connu.");
			textLine.Push("J'ai déballé tout mon stock, hésite pas à jeter un oeil !");
			choices.Push("D'accord");
			// Both real choices have the same text, but which slot holds it depends on
			// mageCageSauve. Slot 1 is used when the switch is missing and leads to bloc 12; slot
			// 2 is used when it is present and leads to bloc 18.
			if(!this.Switches.HasSwitch("mageCageSauve"))	choices.Push("A propos de ce grimoire...");
			else	choices.Push(" ");
			if(this.Switches.HasSwitch("mageCageSauve"))	choices.Push("A propos de ce grimoire...");
			else	choices.Push(" ");
			
			textLineEn.Push("Oh! A familiar face.");
			textLineEn.Push("I unpacked all my stuff. Take a look!");
			choicesEn.Push("Nice");
			if(!this.Switches.HasSwitch("mageCageSauve"))	choicesEn.Push("About that grimoire...");
			else	choicesEn.Push(" ");
			if(this.Switches.HasSwitch("mageCageSauve"))	choicesEn.Push("About that grimoire...");
			else	choicesEn.Push(" ");
			scriptNPCDial.GetText(textLine, textLineEn);
			scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);
		break;
		case 12 :
			endOrJump.Push(true);
			textLine.Push("Ah, le grimoire !");
			textLine.Push("Il est bien pratique mais j'ai vraiment l'impression qu'il porte la poisse.");
			choices.Push("...");
			
			textLineEn.Push("Ah! The grimoire...");
			textLineEn.Push("Very useful but I feel like he's bringing me misfortune.");
			choicesEn.Push("...");
			scriptNPCDial.GetText(textLine, textLineEn);
			scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);
		break;
		case 13 :
			// Blocs 13 to 16 push two empty lines per language and no choices or flags. Their
			// GetReply cases only clear the arrays, so no transition follows from them.
			textLine.Push("");
			textLine.Push("");
			textLineEn.Push("");
			textLineEn.Push("");
			scriptNPCDial.GetText(textLine, textLineEn);
			scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);
		break;
		case 14 :
			textLine.Push("");
			textLine.Push("");
			textLineEn.Push("");
			textLineEn.Push("");
			scriptNPCDial.GetText(textLine, textLineEn);
			scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);
		break;
		case 15 :
			textLine.Push("");
			textLine.Push("");
			textLineEn.Push("");
			textLineEn.Push("");
			scriptNPCDial.GetText(textLine, textLineEn);
			scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);
		break;
		case 16 :
			textLine.Push("");
			textLine.Push("");
			textLineEn.Push("");
			textLineEn.Push("");
			scriptNPCDial.GetText(textLine, textLineEn);
			scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);
		break;
		case 17 :
			endOrJump.Push(false);
			textLine.Push("* Il continue sans écouter *");
			textLine.Push("Enfin bon, je dois me préparer pour le voyage !");
			choices.Push("...");
			
			textLineEn.Push("* He's not listening *");
			textLineEn.Push("Anyway! I have to prepare everything for the travel!");
			choicesEn.Push("...");
			scriptNPCDial.GetText(textLine, textLineEn);
			scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);
		break;
		case 18 :
			endOrJump.Push(false);
			textLine.Push("Oh non, ne me parle plus de ce machin !");
			textLine.Push("Il portait réellement la poisse !");
			choices.Push("Portait ? Vous ne l'avez plus ?");
			
			textLineEn.Push("Oh, no! Stop talking about that damn book!");
			textLineEn.Push("It was definitely cursed!");
			choicesEn.Push("Was? You don't have it anymore?");
			scriptNPCDial.GetText(textLine, textLineEn);
			scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);
		break;
		
		case 19 :
			endOrJump.Push(false);
			textLine.Push("Non ! Je l'ai vendu à quelqu'un qui m'a tout expliqué.");
			textLine.Push("C'est à cause de ce maudit bouquin qu'il fait tout le temps nuit ici !");
			choices.Push("Vraiment ?");
			
			textLineEn.Push("I sold it. To someone who seems to know a lot about it.");
			textLineEn.Push("The night never stops because of this grimoire apparently.");
			choicesEn.Push("Really?");
			scriptNPCDial.GetText(textLine, textLineEn);
			scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);
		break;
		case 20 :
			endOrJump.Push(false);
			textLine.Push("Oui, apparemment, à chaque fois qu'on l'utilise, un truc néfaste se passe...");
			textLine.Push("Hé, mais ! C'est peut-être ça qui a tué mes bégonias !");
			choices.Push("...");
			
			textLineEn.Push("Each time we use the book, he said, something bad happens.");
			textLineEn.Push("Hey! Maybe that's why my begonias died!");
			choicesEn.Push("...");
			scriptNPCDial.GetText(textLine, textLineEn);
			scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);
		break;
		case 21 :
			endOrJump.Push(false);
			textLine.Push("Enfin, je suis bien content de l'avoir vendu ce livre.");
			textLine.Push("J'ai tellement hâte qu'il quitte la région.");
			choices.Push("Il va quitter la région ?!");
			
			textLineEn.Push("Anyway, I'm happy I got rid of it.");
			textLineEn.Push("I can't wait for it to leave the region.");
			choicesEn.Push("What?! It's going to leave?!");
			scriptNPCDial.GetText(textLine, textLineEn);
			scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);
		break;
		case 22 :
			endOrJump.Push(false);
			textLine.Push("Le gars m'a dit qu'il réglait quelques affaires ici et qu'il partirait.");
			textLine.Push("C'est vraiment super !");
			choices.Push("Mince...");
			
			textLineEn.Push("Yep, the guy told me he has some unfinished business here, then, he'll leave.");
			textLineEn.Push("That's so great!");
			choicesEn.Push("Damn...");
			scriptNPCDial.GetText(textLine, textLineEn);
			scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);
		break;
		case 23 :
			endOrJump.Push(true);
			textLine.Push("...cela dit, il m'a rapporté un max d'argent, ce livre...");
			textLine.Push("Ohhh, il va me manquer.");
			choices.Push("...");
			
			textLineEn.Push("...that said, the book brought me a lot of money...");
			textLineEn.Push("Ohhh! I'll miss it.");
			choicesEn.Push("...");
			scriptNPCDial.GetText(textLine, textLineEn);
			scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);
		break;
		case 24 :
			endOrJump.Push(false);
			textLine.Push("Mince alors !");
			textLine.Push("Quand je pense que j'ai divorcé à cause de ça...");
			choices.Push("Heu...");
			
			textLineEn.Push("Damn!");
			textLineEn.Push("I got a divorce because of those stupid flowers!");
			choicesEn.Push("Erm...");
			scriptNPCDial.GetText(textLine, textLineEn);
			scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);
		break;
		
		
		
	}//switch  
			
			
		// Assigns new array instances instead of emptying the current ones, so the arrays just
		// passed to NPCDialog keep their contents while the fields start empty for the next bloc.
		ClearArrays();
}//function GetText()
	
	
	

	
	/// <summary>
	/// Dispatches on the bloc currently shown and the zero-based index of the picked choice. An
	/// index with no matching branch only clears the arrays and leaves blocDisplayed unchanged.
	/// </summary>
	public virtual void GetReply(int choixFait){
		switch(this.scriptNPCDial.blocDisplayed){
			case 0 :
				// Each case clears first, so a Jump below rebuilds the next bloc from empty
				// arrays.
				ClearArrays();
				if(choixFait == 0)	Jump(1);
			break;
			case 1 :
				ClearArrays();
				if(choixFait == 0)	Jump(2);
			break;
			case 2 :
				ClearArrays();
				if(choixFait == 0)	Jump(3);
			break;
			case 3 :
				ClearArrays();
				if(choixFait == 0)	Jump(4);
			break;
			case 4 :
				ClearArrays();
				if(choixFait == 0)	Jump(5);
			break;
			case 5 :
				ClearArrays();
				if(choixFait == 0)	Jump(6);
			break;
			case 6 :
				ClearArrays();
				if(choixFait == 0){
					// Registers the wheel quest and ends the talk with bloc 7 stored, so the next
					// conversation opens on the merchant's reminder instead of replaying blocs 0
					// to 6.
					this.Switches.Quest("Add", "[Quest]RoueMarchand");
					End(7);
				}
				// Without the repaired switch, slot 1 is the blank placeholder. Picking it jumps
				// back to bloc 6, which rebuilds and shows the same bloc again.
				if(choixFait == 1 && this.Switches.HasSwitch("roueMarchandReparee"))	Jump(8);
				else if(choixFait == 1 && !this.Switches.HasSwitch("roueMarchandReparee"))	Jump(6);
			break;
			case 7 :
				ClearArrays();
				// Example with the switch set: choice 1 jumps to bloc 8, while choice 2 is the
				// blank slot and jumps back to bloc 7. Without the switch the roles swap, and
				// choice 2 leads to the hammer explanation in bloc 10.
				if(choixFait == 0)	End(7);
				//If Choix 2
				if(choixFait == 1 && this.Switches.HasSwitch("roueMarchandReparee"))	Jump(8);
				else if(choixFait == 1 && !this.Switches.HasSwitch("roueMarchandReparee"))	Jump(7);
				//if Choix 3
				if(choixFait == 2 && !this.Switches.HasSwitch("roueMarchandReparee"))	Jump(10);
				else if(choixFait == 2 && this.Switches.HasSwitch("roueMarchandReparee"))	Jump(7);
			break;
			case 8 :
				ClearArrays();
				if(choixFait == 0){
					// MarchandAide is added before the chain 8 → 17 → 9, and bloc 9 then completes
					// the quest.
					this.Switches.AddSwitch("MarchandAide");
					Jump(17);
				}
			break;
			case 9 :
				ClearArrays();
				if(choixFait == 0){
					// Marks the quest as succeeded and stores bloc 9 as the start of the next
					// conversation. Later talks therefore open on bloc 9, and its choice 0 runs
					// this Quest "Succeed" call again.
					this.Switches.Quest("Succeed", "[Quest]RoueMarchand");
					End(9);
				}
			break;
			case 10 :
				ClearArrays();
				if(choixFait == 0)	End(7);
			break;
			case 11 :
				ClearArrays();
				// Choice 0 keeps bloc 11 as the opening bloc. The checks below send the grimoire
				// question to bloc 12 or bloc 18 depending on mageCageSauve, and the blank slot
				// returns to bloc 11.
				if(choixFait == 0)	End(11);
				//If Choix 2
				if(choixFait == 1 && !this.Switches.HasSwitch("mageCageSauve"))	Jump(12);
				else if(choixFait == 1 && this.Switches.HasSwitch("mageCageSauve"))	Jump(11);
				//if Choix 3
				if(choixFait == 2 && this.Switches.HasSwitch("mageCageSauve"))	Jump(18);
				else if(choixFait == 2 && !this.Switches.HasSwitch("mageCageSauve"))	Jump(11);
			break;
			case 12 :
				ClearArrays();
				if(choixFait == 0)	End(11);
			break;
			// Without a Jump or End, blocDisplayed stays at the current bloc.
			case 13 :
				ClearArrays();	
			break;
			case 14 :
				ClearArrays();	
			break;
			case 15 :
				ClearArrays();	
			break;
			case 16 :
				ClearArrays();	
			break;
			case 17 :
				ClearArrays();	
				if(choixFait == 0)	Jump(9);
			break;
			case 18 :
				ClearArrays();
				if(choixFait == 0)	Jump(19);
			break;
			case 19 :
				ClearArrays();
				if(choixFait == 0)	Jump(20);
			break;
			case 20 :
				ClearArrays();
				if(choixFait == 0){
					// Sets the sad emotion and then takes the detour 20 → 24 → 21 before the chain
					// continues through 22 and 23.
					SetEmotion("sad", false, 3);
					Jump(24);
				}
			break;
			case 21 :
				ClearArrays();
				if(choixFait == 0)	Jump(22);
			break;
			case 22 :
				ClearArrays();
				if(choixFait == 0){
					SetEmotion("sad", false, 3);
					Jump(23);
				}
			break;
			case 23 :
				ClearArrays();
				// The grimoire chain ends by storing bloc 11, so the next conversation reopens the
				// unpacked-stock greeting.
				if(choixFait == 0)	End(11);
			break;
			case 24 :
				ClearArrays();
				if(choixFait == 0)	Jump(21);
			break;
			
		}
	}
	
	/// <summary>
	/// Replaces all five arrays with new instances. Any array already handed to NPCDialog is left
	/// untouched.
	/// </summary>
	public virtual void ClearArrays(){
		choices = new UnityScript.Lang.Array();
		choicesEn = new UnityScript.Lang.Array();
		endOrJump = new UnityScript.Lang.Array();
		textLine = new UnityScript.Lang.Array();
		textLineEn = new UnityScript.Lang.Array();
	}
	
	/// <summary>
	/// Sets the bloc and builds its text at once, so the new lines and choices reach NPCDialog
	/// within the same GetReply call.
	/// </summary>
	public virtual void Jump(int nextHop){
		scriptNPCDial.blocDisplayed = nextHop;
		GetText();
	}
	
	/// <summary>
	/// Hides the dialog first, then stores nextHop as the bloc to show next time. GetText is not
	/// called here, so that bloc's text is only built when a later call to GetText runs.
	/// </summary>
	public virtual void End(int nextHop){
		scriptNPCDial.Display(false);
		scriptNPCDial.blocDisplayed = nextHop;
		ClearArrays();
	}
	
}//class SORCERER_marchandCampement
