/*
 * Runs a fetch-quest conversation for an NPC who wants a book brought back from a nearby cave,
 * keyed by scriptNPCDial.blocDisplayed like the other dialogue scripts. GetText builds paired
 * French and English lines, choices and endOrJump flags for the current block, and GetReply picks
 * the next block. Accepting the task adds a switch and a quest, then blocks 3 to 6 give hints and
 * the talk ends at block 7. Block 7 checks the Inventory for Livre_Pirate_0. Handing the book over
 * succeeds the quest, removes one copy and leads to a reward in block 9, after which talks open at
 * block 10.
 */
using System;
using UnityEngine;

[Serializable]
[AddComponentMenu("Scripts/- Dialogues/Sorcerer_pirateLivre")]
public class Sorcerer_pirateLivre : MonoBehaviour
{
	private Switches Switches;

	private NPCDialog scriptNPCDial;

	private Emotions sEmotions;

	private NPC scriptNPC;

	private Stats sStats;

	private Inventory Inventaire;

	private UnityScript.Lang.Array textLine;

	private UnityScript.Lang.Array textLineEn;

	private int choixFait;

	public int numberOfChoicesMax;

	private UnityScript.Lang.Array choices;

	private UnityScript.Lang.Array choicesEn;

	private UnityScript.Lang.Array endOrJump;

	private UnityScript.Lang.Array arrRefresh;

	public Sorcerer_pirateLivre()
	{
		textLine = new UnityScript.Lang.Array();
		textLineEn = new UnityScript.Lang.Array();
		numberOfChoicesMax = 4;
		choices = new UnityScript.Lang.Array();
		choicesEn = new UnityScript.Lang.Array();
		endOrJump = new UnityScript.Lang.Array();
	}

	public virtual void Start()
	{
		scriptNPCDial = (NPCDialog)GetComponent(typeof(NPCDialog));
		sEmotions = (Emotions)GetComponent(typeof(Emotions));
		scriptNPCDial.sDialogue = this;
		scriptNPC = (NPC)GetComponent(typeof(NPC));
		sStats = (Stats)GetComponent(typeof(Stats));
		// arrRefresh is created only in the editor; Update reruns Start whenever it is null there.
		if (Application.isEditor)
		{
			arrRefresh = new UnityScript.Lang.Array();
		}
	}

	public virtual void Update()
	{
		if (Application.isEditor && arrRefresh == null)
		{
			Start();
		}
	}

	public virtual void SetEmotion(float wait, string nameR, bool setAsDefault, float timeBeforeRevertR)
	{
		// Unity's bool test on the component sends a missing or destroyed Emotions script to a
		// printed notice instead of a call.
		if (!(bool)sEmotions)
		{
			print(name + " n'a pas de script Emotions.js");
		}
		else
		{
			// This overload starts the Emotions result as a coroutine with the extra wait
			// argument; the next overload calls it directly.
			StartCoroutine(sEmotions.SetEmotion(wait, nameR, setAsDefault, timeBeforeRevertR));
		}
	}

	public virtual void SetEmotion(string nameR, bool setAsDefault, float timeBeforeRevertR)
	{
		if (!(bool)sEmotions)
		{
			print(name + " n'a pas de script Emotions.js");
		}
		else
		{
			sEmotions.SetEmotion(nameR, setAsDefault, timeBeforeRevertR);
		}
	}

	public virtual void GetPlayer()
	{
		// Switches is fetched by its type name and Inventory by type, and both are kept for the
		// book checks in blocks 7 and 9.
		GameObject player = GameObject.FindGameObjectWithTag("Player");
		Switches = (Switches)player.GetComponent("Switches");
		Inventaire = (Inventory)player.GetComponent(typeof(Inventory));
	}

	public virtual void GetText()
	{
		// The player components are looked up lazily and again whenever either is null, since
		// blocks 7 and 9 need Inventaire and Switches.
		if (!(bool)Switches || !(bool)Inventaire)
		{
			GetPlayer();
		}
		int blocDisplayed = scriptNPCDial.blocDisplayed;
		if (blocDisplayed == 0)
		{
			// Each block pushes one endOrJump flag per choice in choice order. Through block 5
			// every flag is false, matching replies that only Jump.
			endOrJump.Push(false);
			textLine.Push("Hé ! Toi !");
			textLine.Push("Tu pourrais me donner un coup de main ?");
			choices.Push("Je suppose, ça dépend du travail");
			textLineEn.Push("Hey! You!");
			textLineEn.Push("Could you give me a hand?");
			choicesEn.Push("I guess, what do you have in mind?");
			scriptNPCDial.GetText(textLine, textLineEn);
			scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);
		}
		else if (blocDisplayed == 1)
		{
			// Both answers in block 1 carry on, one by accepting at once and one by a detour
			// through block 2.
			endOrJump.Push(false);
			endOrJump.Push(false);
			textLine.Push("Oh, super simple.");
			textLine.Push("Faut juste que t'ailles me chercher un bouquin dans la grotte juste là.");
			choices.Push("Je suppose que je peux faire ça, oui");
			choices.Push("Pourquoi t'y vas pas toi-même ?");
			textLineEn.Push("Oh, it's easy, really.");
			textLineEn.Push("You'd just have to bring me back a book from the cave, over there.");
			choicesEn.Push("I should be able to do that, yep");
			choicesEn.Push("Can't you do it yourself?");
			scriptNPCDial.GetText(textLine, textLineEn);
			scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);
		}
		else if (blocDisplayed == 2)
		{
			// Block 2 offers only the accepting answer, so the detour always comes back to block
			// 3.
			endOrJump.Push(false);
			textLine.Push("Si je vais là-bas je vais encore me perdre au bar et perdre ma journée.");
			textLine.Push("C'est pas facile la vie de pirate, tu sais...");
			choices.Push("En effet. Bon bah je vais le faire alors");
			textLineEn.Push("I don't want to lose myself at the bar, again.");
			textLineEn.Push("The pirate's life ain't easy, you know...");
			choicesEn.Push("...well, I'll do it, then");
			scriptNPCDial.GetText(textLine, textLineEn);
			scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);
		}
		else if (blocDisplayed == 3)
		{
			endOrJump.Push(false);
			textLine.Push("Super !");
			textLine.Push("Le livre que je cherche s'appelle \"Rayures Vertes\".");
			choices.Push("D'accord, j'y vais");
			textLineEn.Push("How nice of you!");
			textLineEn.Push("The book I'm looking for is called \"Green Stripes\".");
			choicesEn.Push("Good, I'll be right back");
			scriptNPCDial.GetText(textLine, textLineEn);
			scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);
		}
		else if (blocDisplayed == 4)
		{
			endOrJump.Push(false);
			textLine.Push("Attends, j'ai pas fini !");
			textLine.Push("Normalement il est dans une pièce avec un tapis rond. Ou sans tapis, je sais plus.");
			choices.Push("Heu, d'accord. A plus tar~");
			textLineEn.Push("Hey! Wait!");
			textLineEn.Push("It should be in a room with a round carpet. Or maybe without any carpet, I'm not sure.");
			choicesEn.Push("Huh, fine. By~");
			scriptNPCDial.GetText(textLine, textLineEn);
			scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);
		}
		else if (blocDisplayed == 5)
		{
			endOrJump.Push(false);
			textLine.Push("En tout cas il est pas dans une caisse, ça j'en suis certaine.");
			textLine.Push("Et il me semble qu'il y a au moins un tabouret dans la pièce, oui, c'est ça !");
			choices.Push("... ...rien d'autre ?");
			textLineEn.Push("Anyway, it's not in a crate, I'm sure of it.");
			textLineEn.Push("If I recall correctly there is at least one stool in the room, yep!");
			choicesEn.Push("... ...anything else?");
			scriptNPCDial.GetText(textLine, textLineEn);
			scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);
		}
		else if (blocDisplayed == 6)
		{
			// Block 6 is the last hint and the first block whose single choice ends the talk.
			endOrJump.Push(true);
			textLine.Push("Non.");
			textLine.Push("Ah si ! C'est un livre vert avec des rayures noires.");
			choices.Push("D'accord...");
			textLineEn.Push("Nope.");
			textLineEn.Push("...Oh! In fact, yes. It's a green book with black stripes.");
			choicesEn.Push("Okay...");
			scriptNPCDial.GetText(textLine, textLineEn);
			scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);
		}
		else if (blocDisplayed == 7)
		{
			// Only the third choice, not yet, ends the talk; the first two jump on.
			endOrJump.Push(false);
			endOrJump.Push(false);
			endOrJump.Push(true);
			textLine.Push("Alors ?");
			textLine.Push("T'as trouvé mon livre ?");
			// CountItems runs for each language list, and a blank entry is pushed when the book is
			// missing, so index 0 stays reserved for handing it over. With 0 copies the choices
			// read blank, which book, not yet.
			if (Inventaire.CountItems("Livre_Pirate_0") >= 1)
			{
				choices.Push("Oui, le voilà");
			}
			else
			{
				choices.Push(" ");
			}
			choices.Push("Heu, tu pourrais me rappeler lequel c'est ?");
			choices.Push("Pas encore");
			textLineEn.Push("Here you are.");
			textLineEn.Push("Did you find my book?");
			if (Inventaire.CountItems("Livre_Pirate_0") >= 1)
			{
				choicesEn.Push("Yep, here it is");
			}
			else
			{
				choicesEn.Push(" ");
			}
			choicesEn.Push("Which book is it? I forgot");
			choicesEn.Push("Not yet");
			scriptNPCDial.GetText(textLine, textLineEn);
			scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);
		}
		else if (blocDisplayed == 8)
		{
			endOrJump.Push(false);
			textLine.Push("Héhé, t'es du genre distrait toi. Pourtant c'est simple.");
			textLine.Push("Le livre que je cherche s'appelle \"Rayures vertes\".");
			choices.Push("Ah oui c'était ça !");
			textLineEn.Push("Hehe, you're easily distracted, aren't you? It's simple :");
			textLineEn.Push("The book I'm looking for is called \"Green Stripes\".");
			choicesEn.Push("Thanks, I remember now");
			scriptNPCDial.GetText(textLine, textLineEn);
			scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);
		}
		else if (blocDisplayed == 9)
		{
			// A true flag here because the reply gives the reward and then ends the talk.
			endOrJump.Push(true);
			textLine.Push("Dis donc, t'en a mis du temps. Enfin, merci !");
			textLine.Push("Tiens, tu peux avoir ça. Seuls les pirates peuvent en distiller de l'aussi bon !");
			choices.Push("Super!");
			textLineEn.Push("You sure took your time... But thanks!");
			textLineEn.Push("Here, take this. Only pirates can make such a great rum!");
			choicesEn.Push("Great!");
			scriptNPCDial.GetText(textLine, textLineEn);
			scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);
		}
		else if (blocDisplayed == 10)
		{
			// Block 10 is the closing block, and its single reply ends the talk at block 10 again.
			endOrJump.Push(true);
			textLine.Push("Hmm... L'histoire me semblait plus courte.");
			textLine.Push("Je me demande si je t'ai indiqué le bon livre...");
			choices.Push("...");
			textLineEn.Push("Erm... The story was shorter in my memories.");
			textLineEn.Push("I wonder if I lead you to the right book...");
			choicesEn.Push("...");
			scriptNPCDial.GetText(textLine, textLineEn);
			scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);
		}
		// ClearArrays assigns new Array objects, so the arrays just passed to scriptNPCDial are
		// not emptied by this class.
		ClearArrays();
	}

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
				// Accepting adds the switch that Sorcerer_pirateGoon tests before letting the
				// player past, and adds the quest to the quest list.
				Switches.AddSwitch("peutEntrerGrottePirates");
				Switches.Quest("Add", "[Quest]livrePirate");
				Jump(3);
			}
			if (choixFait == 1)
			{
				Jump(2);
			}
		}
		else if (blocDisplayed == 2)
		{
			ClearArrays();
			if (choixFait == 0)
			{
				// The player who first asked why reaches the switch and quest only here, because
				// choice 1 of block 1 jumps without adding them.
				Switches.AddSwitch("peutEntrerGrottePirates");
				Switches.Quest("Add", "[Quest]livrePirate");
				Jump(3);
			}
		}
		else if (blocDisplayed == 3)
		{
			ClearArrays();
			if (choixFait == 0)
			{
				// Blocks 3, 4 and 5 each have one choice and chain straight on to block 6.
				Jump(4);
			}
		}
		else if (blocDisplayed == 4)
		{
			ClearArrays();
			if (choixFait == 0)
			{
				Jump(5);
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
				// End(7) makes the next conversation open at the book check in block 7.
				End(7);
			}
		}
		else if (blocDisplayed == 7)
		{
			ClearArrays();
			// The count is checked again at reply time. Choosing the blank first slot with no book
			// runs Jump(7), which just asks the question again.
			if (choixFait == 0 && Inventaire.CountItems("Livre_Pirate_0") >= 1)
			{
				// The quest is marked as succeeded before one copy is removed. A player holding 2
				// copies keeps 1.
				Switches.Quest("Succeed", "[Quest]livrePirate");
				Inventaire.Remove("Livre_Pirate_0", 1);
				Jump(9);
			}
			else if (choixFait == 0 && Inventaire.CountItems("Livre_Pirate_0") < 1)
			{
				Jump(7);
			}
			if (choixFait == 1)
			{
				// Forgetting the title leads to block 8, which repeats it and then replays hints 4
				// to 6, ending again at block 7.
				Jump(8);
			}
			if (choixFait == 2)
			{
				End(7);
			}
		}
		else if (blocDisplayed == 8)
		{
			ClearArrays();
			if (choixFait == 0)
			{
				Jump(4);
			}
		}
		else if (blocDisplayed == 9)
		{
			ClearArrays();
			if (choixFait == 0)
			{
				((InstantiateItem)GetComponent(typeof(InstantiateItem))).CreateChoice(0);
				End(10);
			}
		}
		else if (blocDisplayed == 10)
		{
			ClearArrays();
			if (choixFait == 0)
			{
				// Block 10 stores itself, so later talks keep showing the same closing lines.
				End(10);
			}
		}
	}

	public virtual void ClearArrays()
	{
		// All five arrays are replaced together so the next block starts with empty, index-aligned
		// lists.
		choices = new UnityScript.Lang.Array();
		choicesEn = new UnityScript.Lang.Array();
		endOrJump = new UnityScript.Lang.Array();
		textLine = new UnityScript.Lang.Array();
		textLineEn = new UnityScript.Lang.Array();
	}

	public virtual void Jump(int nextHop)
	{
		// The block is stored before GetText because GetText reads it back from scriptNPCDial.
		scriptNPCDial.blocDisplayed = nextHop;
		GetText();
	}

	public virtual void End(int nextHop)
	{
		// End hides the dialog and leaves the stored block to be shown the next time GetText runs.
		scriptNPCDial.Display(false);
		scriptNPCDial.blocDisplayed = nextHop;
		ClearArrays();
	}
}
