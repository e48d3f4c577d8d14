/*
 * Runs a branching conversation with a card collector in an inn, keyed on the block number held in
 * the sibling NPCDialog component. GetText builds matching French and English lines and answers,
 * plus one end-or-jump flag per answer, for the current block and passes them to NPCDialog.
 * GetReply turns the chosen index into Jump, which sets the next block and rebuilds text, or End,
 * which hides the dialogue and stores the opening block for next time. Block 7 depends on whether
 * the player is seated on the stool object named TabouretVieuxCartes, checked afresh each time
 * that block is drawn or answered.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using Array = UnityScript.Lang.Array;

[Serializable]
[AddComponentMenu("Scripts/- Dialogues/SORCERER_vieuxAubergeCartes")]
public class SORCERER_vieuxAubergeCartes : MonoBehaviour
{
	private Switches Switches;

	private NPCDialog scriptNPCDial;

	private Emotions sEmotions;

	private NPC scriptNPC;

	private Stats sStats;

	private Inventory Inventaire;

	/// <summary>
	/// Dialogue lines for the block being built; entry n here pairs with entry n of textLineEn.
	/// </summary>
	private Array textLine = new Array();

	private Array textLineEn = new Array();

	private int choixFait;

	public int numberOfChoicesMax;

	private Array choices;

	private Array choicesEn;

	/// <summary>
	/// One flag per answer, pushed in answer order; in every block here true marks an answer
	/// GetReply closes with End, and false one it follows with Jump.
	/// </summary>
	private Array endOrJump;

	/// <summary>
	/// Only assigned in the editor; while it is null there, Update re-runs Start.
	/// </summary>
	private Array arrRefresh;

	public SORCERER_vieuxAubergeCartes()
	{
		numberOfChoicesMax = 4;
		choices = new Array();
		choicesEn = new Array();
		endOrJump = new Array();
	}

	/// <summary>
	/// Caches sibling components and registers this script with NPCDialog through sDialogue; it
	/// throws if no NPCDialog is attached.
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
	/// Outside the editor this does nothing; in the editor a null arrRefresh triggers Start again
	/// to rebuild the cached links.
	/// </summary>
	public virtual void Update()
	{
		if (Application.isEditor && arrRefresh == null)
		{
			Start();
		}
	}

	/// <summary>
	/// Delayed variant run as a coroutine on this behaviour; without an Emotions component both
	/// overloads only log the object name.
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
	/// Looks the player up by tag on every call; with no Player-tagged object the next line throws.
	/// </summary>
	public virtual void GetPlayer()
	{
		GameObject player = GameObject.FindGameObjectWithTag("Player");
		Switches = (Switches)player.GetComponent("Switches");
		Inventaire = (Inventory)player.GetComponent(typeof(Inventory));
	}

	public virtual void GetText()
	{
		if (Switches == null || Inventaire == null)
		{
			GetPlayer();
		}
		// Handled blocks run 0 to 7; any other value sends nothing to NPCDialog and only resets
		// the arrays.
		int blocDisplayed = scriptNPCDial.blocDisplayed;
		if (blocDisplayed == 0)
		{
			// Two answers, both flagged false: answer 0 leads to block 1 and answer 1 to block 2,
			// two wordings that both continue to block 3.
			endOrJump.Push(false);
			endOrJump.Push(false);
			textLine.Push("C'est rare de voir de nouvelles têtes dans cette auberge.");
			textLine.Push("Toi aussi tu collectionnes les cartes ?");
			choices.Push("Les cartes, quelles cartes ?");
			choices.Push("Bah oui, c'est pratique pour trouver son chem~");
			textLineEn.Push("Hey! You don't see new faces often in this inn.");
			textLineEn.Push("Do you also like cards?");
			choicesEn.Push("Cards? What cards?");
			choicesEn.Push("Carts? I guess it's useful when traveling but...");
			scriptNPCDial.GetText(textLine, textLineEn);
			scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);
		}
		else if (blocDisplayed == 1)
		{
			endOrJump.Push(false);
			textLine.Push("Les cartes de collections. Pas mal de gens en font la collection par ici.");
			textLine.Push("J'ai passé ma vie a les collectionner, j'en ai deux !");
			choices.Push("Heu... Seulement ?");
			textLineEn.Push("Trading cards. A lof ot people are into it in this region.");
			textLineEn.Push("I spent my life gathering them, I got two!");
			choicesEn.Push("What? Only two?");
			scriptNPCDial.GetText(textLine, textLineEn);
			scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);
		}
		else if (blocDisplayed == 2)
		{
			endOrJump.Push(false);
			textLine.Push("Mais non, j'te parle des cartes de collection !");
			textLine.Push("J'ai passé ma vie a les collectionner, j'en ai deux !");
			choices.Push("Heu... Seulement ?");
			textLineEn.Push("No... Cards! Trading cards.");
			textLineEn.Push("I spent my life gathering them, I got two!");
			choicesEn.Push("What? Only two?");
			scriptNPCDial.GetText(textLine, textLineEn);
			scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);
		}
		else if (blocDisplayed == 3)
		{
			endOrJump.Push(false);
			textLine.Push("Oui, j'en ai donné une à mon petit fils pour qu'il commence sa propre collection.");
			textLine.Push("Comment est-ce qu'il s'appelle déjà ? Pfff, j'ai encore oublié...");
			choices.Push("...");
			textLineEn.Push("Yep. I gave one to my grandson so he can start his own collection.");
			textLineEn.Push("What's his name again? *Sigh* I forgot...");
			choicesEn.Push("...");
			scriptNPCDial.GetText(textLine, textLineEn);
			scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);
		}
		else if (blocDisplayed == 4)
		{
			// Flag true because GetReply ends here with End(5), so every later conversation opens
			// on block 5.
			endOrJump.Push(true);
			textLine.Push("Tiens, puisque tu ne connais pas, je t'en offre une à toi aussi.");
			textLine.Push("Prend celle que tu veux !... Sauf \"Le Sorcier\", je l'aime bien celle-là.");
			choices.Push("Mais...");
			textLineEn.Push("Oh! Since you don't have any card, I'll give you one, too.");
			textLineEn.Push("Take the one you want... except \"The Sorcerer\". I like this one.");
			choicesEn.Push("But...");
			scriptNPCDial.GetText(textLine, textLineEn);
			scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);
		}
		else if (blocDisplayed == 5)
		{
			// This block also ends with End(5), so it repeats on each later visit.
			endOrJump.Push(true);
			textLine.Push("Alors ?");
			textLine.Push("Comment avance ta collection ?");
			choices.Push("Lentement mais sûrement !");
			textLineEn.Push("Hey there.");
			textLineEn.Push("How is your collection going?");
			choicesEn.Push("Slowly but surely !");
			scriptNPCDial.GetText(textLine, textLineEn);
			scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);
		}
		else if (blocDisplayed == 6)
		{
			// Reached only from block 7 when the player answers while not seated; End(7) then
			// sends the next talk back to the seat check.
			endOrJump.Push(true);
			textLine.Push("Vas-y, assieds-toi.");
			// The prompt is joined at runtime with the key currently bound to the Use action, so
			// the hint follows the player's bindings; the English line below is built the same
			// way.
			textLine.Push(RuntimeServices.Coerce(RuntimeServices.op_Addition(RuntimeServices.op_Addition("Sois pas timide. (Appuyez sur la touche ", cInput.GetText("Use", 1)), " en visant le tabouret pour vous asseoir)."), typeof(object)));
			choices.Push("Heu, d'accord");
			textLineEn.Push("Here. Take a seat.");
			textLineEn.Push(RuntimeServices.Coerce(RuntimeServices.op_Addition(RuntimeServices.op_Addition("Don't be shy. (Press ", cInput.GetText("Use", 1)), " while looking at the stool to sit on it)."), typeof(object)));
			choicesEn.Push("Fine");
			scriptNPCDial.GetText(textLine, textLineEn);
			scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);
		}
		else if (blocDisplayed == 7)
		{
			// Two answer slots, exactly one of which gets text: slot 0 greets when the player's
			// seatedOn is the stool's Siege component, slot 1 when it is not, and the other slot
			// holds a single space.
			endOrJump.Push(false);
			endOrJump.Push(false);
			textLine.Push("* Il lève les yeux de son verre *");
			textLine.Push("Hé !");
			// Needs a Player-tagged object with Deplacement and an object named
			// TabouretVieuxCartes with Siege; if either lookup comes back empty, this chain
			// throws.
			if (((Deplacement)GameObject.FindGameObjectWithTag("Player").GetComponent(typeof(Deplacement))).seatedOn == (Siege)GameObject.Find("TabouretVieuxCartes").GetComponent(typeof(Siege)))
			{
				choices.Push("Salut !");
			}
			else
			{
				choices.Push(" ");
			}
			if (((Deplacement)GameObject.FindGameObjectWithTag("Player").GetComponent(typeof(Deplacement))).seatedOn != (Siege)GameObject.Find("TabouretVieuxCartes").GetComponent(typeof(Siege)))
			{
				choices.Push("Salut !");
			}
			else
			{
				choices.Push(" ");
			}
			textLineEn.Push("*He slowly raises his head to look at you*");
			textLineEn.Push("Hey!");
			if (((Deplacement)GameObject.FindGameObjectWithTag("Player").GetComponent(typeof(Deplacement))).seatedOn == (Siege)GameObject.Find("TabouretVieuxCartes").GetComponent(typeof(Siege)))
			{
				choicesEn.Push("Hi");
			}
			else
			{
				choicesEn.Push(" ");
			}
			if (((Deplacement)GameObject.FindGameObjectWithTag("Player").GetComponent(typeof(Deplacement))).seatedOn != (Siege)GameObject.Find("TabouretVieuxCartes").GetComponent(typeof(Siege)))
			{
				choicesEn.Push("Hi");
			}
			else
			{
				choicesEn.Push(" ");
			}
			scriptNPCDial.GetText(textLine, textLineEn);
			scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);
		}
		// New Array instances replace the old ones, so what NPCDialog received above is not
		// changed by this reset.
		ClearArrays();
	}

	/// <summary>
	/// Maps the chosen answer index in the current block to the next step; each branch clears the
	/// arrays first, and an unmatched index leaves the block as it was.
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
			if (choixFait == 1)
			{
				Jump(2);
			}
		}
		else if (blocDisplayed == 1)
		{
			ClearArrays();
			if (choixFait == 0)
			{
				Jump(3);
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
				Jump(4);
			}
		}
		else if (blocDisplayed == 4)
		{
			ClearArrays();
			if (choixFait == 0)
			{
				End(5);
			}
		}
		else if (blocDisplayed == 5)
		{
			ClearArrays();
			if (choixFait == 0)
			{
				End(5);
			}
		}
		else if (blocDisplayed == 6)
		{
			ClearArrays();
			if (choixFait == 0)
			{
				End(7);
			}
		}
		else if (blocDisplayed == 7)
		{
			ClearArrays();
			// The seat is checked again instead of trusting the labels drawn earlier. Example:
			// drawn while seated, the player picks slot 0 but has stood up since; the first test
			// fails, the second matches, and Jump(7) redraws the block with slot 1 filled.
			if (choixFait == 0 && ((Deplacement)GameObject.FindGameObjectWithTag("Player").GetComponent(typeof(Deplacement))).seatedOn == (Siege)GameObject.Find("TabouretVieuxCartes").GetComponent(typeof(Siege)))
			{
				Jump(0);
			}
			else if (choixFait == 0 && ((Deplacement)GameObject.FindGameObjectWithTag("Player").GetComponent(typeof(Deplacement))).seatedOn != (Siege)GameObject.Find("TabouretVieuxCartes").GetComponent(typeof(Siege)))
			{
				Jump(7);
			}
			// Slot 1 while standing leads to block 6, which asks the player to sit; slot 1 while
			// seated is the blank slot and just redraws block 7.
			if (choixFait == 1 && ((Deplacement)GameObject.FindGameObjectWithTag("Player").GetComponent(typeof(Deplacement))).seatedOn != (Siege)GameObject.Find("TabouretVieuxCartes").GetComponent(typeof(Siege)))
			{
				Jump(6);
			}
			else if (choixFait == 1 && ((Deplacement)GameObject.FindGameObjectWithTag("Player").GetComponent(typeof(Deplacement))).seatedOn == (Siege)GameObject.Find("TabouretVieuxCartes").GetComponent(typeof(Siege)))
			{
				Jump(7);
			}
		}
	}

	/// <summary>
	/// Replaces all five arrays with new empty ones; runs before each Jump and at the end of
	/// GetText.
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
	/// Sets the block first because GetText reads blocDisplayed back from NPCDialog.
	/// </summary>
	public virtual void Jump(int nextHop)
	{
		scriptNPCDial.blocDisplayed = nextHop;
		GetText();
	}

	/// <summary>
	/// Hides the dialogue and stores nextHop as the next conversation's opening block, without
	/// building any text.
	/// </summary>
	public virtual void End(int nextHop)
	{
		scriptNPCDial.Display(false);
		scriptNPCDial.blocDisplayed = nextHop;
		ClearArrays();
	}
}
