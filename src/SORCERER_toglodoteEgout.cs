/*
 * Drives a branching conversation with one sewer character, keyed on the block number held in the
 * sibling NPCDialog component. GetText reads that number and fills parallel French and English
 * line and answer arrays, plus one end-or-jump flag per answer. It hands them to NPCDialog and
 * then swaps in fresh arrays. GetReply turns the chosen index for the current block into either
 * Jump, which sets the next block and calls GetText again, or End, which hides the dialogue and
 * stores the block the next conversation opens on. Start must have run before either, since both
 * dereference scriptNPCDial without a check.
 */
using System;
using UnityEngine;
using Array = UnityScript.Lang.Array;

[Serializable]
[AddComponentMenu("Scripts/- Dialogues/SORCERER_toglodoteEgout")]
public class SORCERER_toglodoteEgout : MonoBehaviour
{
	private Switches Switches;

	private NPCDialog scriptNPCDial;

	private Emotions sEmotions;

	private NPC scriptNPC;

	private Stats sStats;

	private Inventory Inventaire;

	/// <summary>
	/// Dialogue lines for the block being built; entry n of textLine is the French counterpart of
	/// entry n of textLineEn below.
	/// </summary>
	private Array textLine = new Array();

	private Array textLineEn = new Array();

	private int choixFait;

	public int numberOfChoicesMax;

	/// <summary>
	/// choices, choicesEn and endOrJump are filled in step, one entry per answer; in every block
	/// here a true flag sits on an answer that GetReply closes with End, and a false flag on one it
	/// follows with Jump.
	/// </summary>
	private Array choices;

	private Array choicesEn;

	private Array endOrJump;

	/// <summary>
	/// Only assigned in the editor; while it is null there, Update keeps calling Start, so it marks
	/// that the component lookups have been done.
	/// </summary>
	private Array arrRefresh;

	/// <summary>
	/// The three answer arrays start empty so the first GetText can push into them without a prior
	/// ClearArrays.
	/// </summary>
	public SORCERER_toglodoteEgout()
	{
		numberOfChoicesMax = 4;
		choices = new Array();
		choicesEn = new Array();
		endOrJump = new Array();
	}

	/// <summary>
	/// Caches the sibling components and registers this script with NPCDialog through sDialogue;
	/// with no NPCDialog attached the sDialogue line throws.
	/// </summary>
	public virtual void Start()
	{
		scriptNPCDial = (NPCDialog)GetComponent(typeof(NPCDialog));
		sEmotions = (Emotions)GetComponent(typeof(Emotions));
		scriptNPCDial.sDialogue = this;
		scriptNPC = (NPC)GetComponent(typeof(NPC));
		sStats = (Stats)GetComponent(typeof(Stats));
		if (Application.isEditor)
		{
			arrRefresh = new Array();
		}
	}

	/// <summary>
	/// Outside the editor this does nothing; in the editor a null arrRefresh re-runs Start so the
	/// cached components and the sDialogue link are rebuilt.
	/// </summary>
	public virtual void Update()
	{
		if (Application.isEditor && arrRefresh == null)
		{
			Start();
		}
	}

	/// <summary>
	/// Runs the Emotions call as a coroutine on this behaviour so the wait delay can elapse over
	/// frames; without an Emotions component it only logs the object name.
	/// </summary>
	public virtual void SetEmotion(float wait, string nameR, bool setAsDefault, float timeBeforeRevertR)
	{
		if (sEmotions == null)
		{
			print(name + " n'a pas de script Emotions.js");
		}
		else
		{
			StartCoroutine(sEmotions.SetEmotion(wait, nameR, setAsDefault, timeBeforeRevertR));
		}
	}

	/// <summary>
	/// Same as the overload above but calls Emotions directly with no coroutine or delay; GetReply
	/// uses this one for the sad expression.
	/// </summary>
	public virtual void SetEmotion(string nameR, bool setAsDefault, float timeBeforeRevertR)
	{
		if (sEmotions == null)
		{
			print(name + " n'a pas de script Emotions.js");
		}
		else
		{
			sEmotions.SetEmotion(nameR, setAsDefault, timeBeforeRevertR);
		}
	}

	/// <summary>
	/// Looks the player up by tag on every call; if nothing carries the Player tag, player is null
	/// and the next line throws.
	/// </summary>
	public virtual void GetPlayer()
	{
		GameObject player = GameObject.FindGameObjectWithTag("Player");
		Switches = (Switches)player.GetComponent("Switches");
		Inventaire = (Inventory)player.GetComponent(typeof(Inventory));
	}

	public virtual void GetText()
	{
		// Player components are fetched lazily, only while either cached reference is still
		// missing.
		if (Switches == null || Inventaire == null)
		{
			GetPlayer();
		}
		// Handled blocks run 0 to 9; any other value pushes nothing, so NPCDialog receives no text
		// or answers and the arrays are just reset at the end.
		int blocDisplayed = scriptNPCDial.blocDisplayed;
		if (blocDisplayed == 0)
		{
			endOrJump.Push(false);
			textLine.Push("*En face de vous se trouve une petite créature, c'est un Toglodote*");
			textLine.Push("*Etrangement, celui-ci ne vous a pas encore sauté dessus en tentant de vous étriper*");
			choices.Push("Hum... Bonjour ?");
			textLineEn.Push("*You see a small creature, it's a Toglodote*");
			textLineEn.Push("*Strangely enough, this one didn't try to kill you, yet*");
			choicesEn.Push("Erm... Hello?");
			scriptNPCDial.GetText(textLine, textLineEn);
			scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);
		}
		else if (blocDisplayed == 1)
		{
			endOrJump.Push(false);
			textLine.Push("Bonjouûûr ! *Sa voix est insuportable, le Myrne soit loué, ce jeu n'est pas doublé*");
			textLine.Push("Moi Polox. Quoi dodu faire ici ?");
			choices.Push("J'ai rencontré une Toglodote comme toi un jour, tu vends aussi des chapeaux ?");
			textLineEn.Push("HellooÔÔoô! *His shrieking voice is unbearable, praised be the Myrne, this game has no voice acting*");
			textLineEn.Push("Me Polox. What is plump one do here?");
			choicesEn.Push("I met a Toglodote just like you, once, do you also sell hats?");
			scriptNPCDial.GetText(textLine, textLineEn);
			scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);
		}
		else if (blocDisplayed == 2)
		{
			endOrJump.Push(false);
			textLine.Push("Vendre chapeaux ?");
			textLine.Push("AH AH ! Toi stupide ! Personne acheter chapeaux.");
			choices.Push("Ben... Si, moi par exemple je...");
			textLineEn.Push("Sell hats?");
			textLineEn.Push("HE HE! You stupid! Nobody buy hats.");
			choicesEn.Push("Well, I did, so...");
			scriptNPCDial.GetText(textLine, textLineEn);
			scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);
		}
		else if (blocDisplayed == 3)
		{
			endOrJump.Push(false);
			textLine.Push("Toi échanger brillantes contre chapeau ?!");
			textLine.Push("Toi stupide !");
			choices.Push("Qu'est-ce que tu fais dans ces égouts ?");
			textLineEn.Push("You traded shinies for hat?!");
			textLineEn.Push("You stupid!");
			choicesEn.Push("What are you doing in those sewers?");
			scriptNPCDial.GetText(textLine, textLineEn);
			scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);
		}
		else if (blocDisplayed == 4)
		{
			// Single answer flagged true because GetReply ends the talk here with End(8); this
			// block is reached from the tribes answer in block 7 or 8, not from block 3.
			endOrJump.Push(true);
			textLine.Push("Autres Toglodotes chasser Polox.");
			textLine.Push("Polox trop traiter autres de stupides, eux disent... Eux stupides !");
			choices.Push("Hmmm... Ça ne s'est pas arrangé je vois...");
			textLineEn.Push("Others casted Polox out.");
			textLineEn.Push("\"Polox insulting too much\", they say... Stupid Toglodotes!");
			choicesEn.Push("Well, that didn't get any better I see");
			scriptNPCDial.GetText(textLine, textLineEn);
			scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);
		}
		else if (blocDisplayed == 5)
		{
			endOrJump.Push(false);
			textLine.Push("Polox vend trucs. Chouettes trucs !");
			textLine.Push("Mais personne acheter trucs de Polox.");
			choices.Push("En même temps personne ne doit jamais venir ici");
			textLineEn.Push("Polox sells tingies, nice tingies!");
			textLineEn.Push("But nobody buys Polox tingies.");
			choicesEn.Push("I imagine not a lot of people must come down here");
			scriptNPCDial.GetText(textLine, textLineEn);
			scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);
		}
		else if (blocDisplayed == 6)
		{
			endOrJump.Push(false);
			textLine.Push("Plein de dodus venir ici. Dodus toujours chercher quelque chose...");
			textLine.Push("Jamais contents... Toujours chercher... Dodus stupides !");
			choices.Push("Mais non, là je ne cherche rien du tout");
			textLineEn.Push("Lot of plump ones come! Plump ones always looking for something...");
			textLineEn.Push("Never happy... always looking... plump ones stupid!");
			choicesEn.Push("I'm not looking for anything, actually");
			scriptNPCDial.GetText(textLine, textLineEn);
			scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);
		}
		else if (blocDisplayed == 7)
		{
			// Three answers, so three flags: index 1 is the only one that ends the talk, while
			// index 0 leads to block 4 and index 2 to block 9.
			endOrJump.Push(false);
			endOrJump.Push(true);
			endOrJump.Push(false);
			textLine.Push("Toi pas chercher sortie ?");
			textLine.Push("Si le dodu vivre ici, le dodu aller dans autre pièce... Ici magasin de Polox.");
			choices.Push("Les Toglodotes vivent en tribu d'habitude, non ?");
			choices.Push("Bon, je te laisse");
			choices.Push("Qu'est-ce que tu vends ?");
			textLineEn.Push("You no looking for exit?");
			textLineEn.Push("If plump one living here, plump one go to other room... Here is Polox shop.");
			choicesEn.Push("Aren't Toglodotes usually living in tribes?");
			choicesEn.Push("Well, see you then");
			choicesEn.Push("A shop? What are you selling?");
			scriptNPCDial.GetText(textLine, textLineEn);
			scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);
		}
		else if (blocDisplayed == 8)
		{
			// Same three-answer shape as block 7 but reordered, so the true flag moves to index 0,
			// the answer that ends the talk.
			endOrJump.Push(true);
			endOrJump.Push(false);
			endOrJump.Push(false);
			textLine.Push("Polox vend trucs.");
			textLine.Push("Toi acheter trucs ?");
			choices.Push("Moi jet~ Heu... Je vais jeter un oeil");
			choices.Push("Les Toglodotes vivent en tribu d'habitude, non ?");
			choices.Push("Tu vends quoi exactement ?");
			textLineEn.Push("Polox sell tingies.");
			textLineEn.Push("You buy tingies?");
			choicesEn.Push("Me take a loo~ I mean, I'll take a look");
			choicesEn.Push("Aren't Toglodotes usually living in tribes?");
			choicesEn.Push("What are you selling, exactly?");
			scriptNPCDial.GetText(textLine, textLineEn);
			scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);
		}
		else if (blocDisplayed == 9)
		{
			endOrJump.Push(true);
			textLine.Push("Le dodu doit regarder.");
			textLine.Push("Tout là, sur planches.");
			choices.Push("D'accord");
			textLineEn.Push("Plump one must watch.");
			textLineEn.Push("Stuff here, on planks.");
			choicesEn.Push("Alright");
			scriptNPCDial.GetText(textLine, textLineEn);
			scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);
		}
		// ClearArrays assigns new Array instances rather than emptying the old ones, so whatever
		// NPCDialog received above is not altered by this reset.
		ClearArrays();
	}

	/// <summary>
	/// Maps the answer index chosen in the current block to the next step. Each branch clears the
	/// arrays first so a Jump makes GetText start from empty arrays; an index with no matching test
	/// does nothing further and the block stays as it was.
	/// </summary>
	public virtual void GetReply(int choixFait)
	{
		int blocDisplayed = scriptNPCDial.blocDisplayed;
		if (blocDisplayed == 0)
		{
			ClearArrays();
			if (choixFait == 0)
			{
				Jump(1);
			}
		}
		else if (blocDisplayed == 1)
		{
			ClearArrays();
			if (choixFait == 0)
			{
				Jump(2);
			}
		}
		else if (blocDisplayed == 2)
		{
			ClearArrays();
			if (choixFait == 0)
			{
				Jump(3);
			}
		}
		else if (blocDisplayed == 3)
		{
			ClearArrays();
			if (choixFait == 0)
			{
				// Example: at block 3, answer 0 sets the sad expression for 3 seconds and skips to
				// block 5, so block 4 is never shown on this path.
				SetEmotion("sad", false, 3f);
				Jump(5);
			}
		}
		else if (blocDisplayed == 4)
		{
			ClearArrays();
			if (choixFait == 0)
			{
				SetEmotion("sad", false, 3f);
				// Every ending here stores 8, so once a talk has ended the next one opens on the
				// shop question in block 8 instead of the introduction.
				End(8);
			}
		}
		else if (blocDisplayed == 5)
		{
			ClearArrays();
			if (choixFait == 0)
			{
				Jump(6);
			}
		}
		else if (blocDisplayed == 6)
		{
			ClearArrays();
			if (choixFait == 0)
			{
				Jump(7);
			}
		}
		else if (blocDisplayed == 7)
		{
			ClearArrays();
			if (choixFait == 0)
			{
				Jump(4);
			}
			if (choixFait == 1)
			{
				End(8);
			}
			if (choixFait == 2)
			{
				Jump(9);
			}
		}
		else if (blocDisplayed == 8)
		{
			ClearArrays();
			if (choixFait == 0)
			{
				End(8);
			}
			if (choixFait == 1)
			{
				Jump(4);
			}
			if (choixFait == 2)
			{
				Jump(9);
			}
		}
		else if (blocDisplayed == 9)
		{
			ClearArrays();
			if (choixFait == 0)
			{
				End(8);
			}
		}
	}

	/// <summary>
	/// Replaces all five arrays with new empty ones; it runs before each Jump and at the end of
	/// GetText, so every block is built from empty arrays.
	/// </summary>
	public virtual void ClearArrays()
	{
		choices = new Array();
		choicesEn = new Array();
		endOrJump = new Array();
		textLine = new Array();
		textLineEn = new Array();
	}

	/// <summary>
	/// Sets the block before calling GetText, because GetText reads blocDisplayed back from
	/// NPCDialog to decide what to build.
	/// </summary>
	public virtual void Jump(int nextHop)
	{
		scriptNPCDial.blocDisplayed = nextHop;
		GetText();
	}

	/// <summary>
	/// Hides the dialogue, then stores nextHop as the block the next conversation starts on; unlike
	/// Jump it builds no text.
	/// </summary>
	public virtual void End(int nextHop)
	{
		scriptNPCDial.Display(false);
		scriptNPCDial.blocDisplayed = nextHop;
		ClearArrays();
	}
}
