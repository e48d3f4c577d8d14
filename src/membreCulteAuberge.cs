/*
 * Runs one NPC's conversation as numbered blocks: a recruitment exchange that leads into a
 * six-question quiz on the Commandments. The NPCDialog on the same GameObject holds the current
 * block in blocDisplayed. GetText reads that block, fills two text lines and up to four choices,
 * and hands them to NPCDialog. For the indexes each block handles, GetReply takes the picked
 * choice and either moves to another block with Jump or closes the window with End, which stores
 * the block to build next time. Wrong quiz answers set "testSecteFail" on the player's Switches,
 * and block 15 reads that switch to pick the pass or fail ending.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
[AddComponentMenu("Scripts/- Dialogues/membreCulteAuberge")]
public class membreCulteAuberge : MonoBehaviour
{
	/// <summary>
	/// The player's switch store. GetPlayer fetches it on first use, and the quiz blocks read and
	/// write it.
	/// </summary>
	private Switches Switches;

	private NPCDialog scriptNPCDial;

	private NPC scriptNPC;

	private Stats sStats;

	private Inventory Inventaire;

	/// <summary>
	/// Paired with textLineEn by index. Every block pushes both lists exactly twice, even when the
	/// English line is empty.
	/// </summary>
	private UnityScript.Lang.Array textLine = new UnityScript.Lang.Array();

	private UnityScript.Lang.Array textLineEn = new UnityScript.Lang.Array();

	private int choixFait;

	/// <summary>
	/// Public, so it can be set in the Inspector. The blocks here push at most four choices.
	/// </summary>
	public int numberOfChoicesMax = 4;

	/// <summary>
	/// Choice texts in display order. The blocks rely on a choice's position here matching the
	/// choixFait index that GetReply later receives.
	/// </summary>
	private UnityScript.Lang.Array choices = new UnityScript.Lang.Array();

	private UnityScript.Lang.Array choicesEn = new UnityScript.Lang.Array();

	/// <summary>
	/// Used only as a marker. Start sets it in the editor, so if Update finds it null in the
	/// editor, it runs Start again to rebind the components.
	/// </summary>
	private UnityScript.Lang.Array arrRefresh;

	/// <summary>
	/// Binds the sibling NPCDialog, NPC and Stats components and registers this script as the
	/// dialog's sDialogue. Every other method uses scriptNPCDial, so this must run first.
	/// </summary>
	public virtual void Start()
	{
		scriptNPCDial = (NPCDialog)GetComponent(typeof(NPCDialog));
		scriptNPCDial.sDialogue = (Behaviour)this;
		scriptNPC = (NPC)GetComponent(typeof(NPC));
		sStats = (Stats)GetComponent(typeof(Stats));
		// Only the editor sets arrRefresh, so builds never take the rerun path in Update.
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

	/// <summary>
	/// Caches Switches (looked up by type name string) and Inventory from the object tagged
	/// "Player".
	/// </summary>
	public virtual void GetPlayer()
	{
		GameObject gameObject = GameObject.FindGameObjectWithTag("Player");
		Switches = (Switches)gameObject.GetComponent("Switches");
		Inventaire = (Inventory)gameObject.GetComponent(typeof(Inventory));
	}

	public virtual void GetText()
	{
		// Unity's bool conversion is false for a missing or destroyed component, so the lookup
		// runs again on each call while either one is absent.
		if (!((bool)Switches) || !((bool)Inventaire))
		{
			GetPlayer();
		}
		// A blocDisplayed value with no case pushes nothing; only the ClearArrays call below runs.
		switch (scriptNPCDial.blocDisplayed)
		{
		case 0:
			textLine.Push("Le Myrne est si beau la nuit.");
			textLine.Push("C'est super qu'il fasse toujours nuit !");
			choices.Push("Heu... Moui...");
			choices.Push("Salut, je cherche des informations sur la secte des sous-sol");
			textLineEn.Push(string.Empty);
			textLineEn.Push(string.Empty);
			scriptNPCDial.GetText(textLine, textLineEn);
			scriptNPCDial.GetChoices(choices, choicesEn);
			break;
		case 1:
			textLine.Push("La secte ?");
			textLine.Push("Tu parles des Adeptes de la Nuit ?");
			choices.Push("Bingo !");
			textLineEn.Push(string.Empty);
			textLineEn.Push(string.Empty);
			scriptNPCDial.GetText(textLine, textLineEn);
			scriptNPCDial.GetChoices(choices, choicesEn);
			break;
		case 2:
			textLine.Push("*Elle vous regarde avec méfiance*");
			textLine.Push("Qu'est-ce que tu n~ leur veut ?");
			choices.Push("[Mentir] J'aimerais rejoindre leurs rangs !");
			textLineEn.Push(string.Empty);
			textLineEn.Push("What do you want from th~ us ?");
			scriptNPCDial.GetText(textLine, textLineEn);
			scriptNPCDial.GetChoices(choices, choicesEn);
			break;
		case 3:
			textLine.Push("Bon, bon, bon...");
			textLine.Push("Tu est prêt à passer le test ?");
			choices.Push("Hein !? Un test ?! Quel test ?");
			choices.Push("Oui oui, je suis prêt !");
			textLineEn.Push(string.Empty);
			textLineEn.Push(string.Empty);
			scriptNPCDial.GetText(textLine, textLineEn);
			scriptNPCDial.GetChoices(choices, choicesEn);
			break;
		case 4:
			textLine.Push("Ben, le test prouvant ta bonne foi...");
			textLine.Push("Et ta bonne Foi, ahah !");
			choices.Push("Cette blague ne marche pas oralement tu sais...");
			choices.Push("Ah ouiiii... ce test là... Je vois... heu... ...C'est quoi ?");
			textLineEn.Push(string.Empty);
			textLineEn.Push(string.Empty);
			scriptNPCDial.GetText(textLine, textLineEn);
			scriptNPCDial.GetChoices(choices, choicesEn);
			break;
		case 5:
			textLine.Push("*Agacée*");
			textLine.Push("Bon, t'es prêt ou pas ?");
			choices.Push("Ben non, c'est quoi cette histoire de test ?");
			choices.Push("Oui !");
			textLineEn.Push(string.Empty);
			textLineEn.Push(string.Empty);
			scriptNPCDial.GetText(textLine, textLineEn);
			scriptNPCDial.GetChoices(choices, choicesEn);
			break;
		case 6:
			textLine.Push("Hé ben ! Tu commences mal, toi.");
			textLine.Push("Tu dois prouver que tu connaisse bien notre religion.");
			choices.Push("Ah... Heu... ok...");
			textLineEn.Push(string.Empty);
			textLineEn.Push(string.Empty);
			scriptNPCDial.GetText(textLine, textLineEn);
			scriptNPCDial.GetChoices(choices, choicesEn);
			break;
		case 7:
			textLine.Push("En principe si tu as lu les 3 livres de Commandements, tu devrais t'en sortir...");
			textLine.Push("J'espère que t'as pas perdu ces tomes, héhé.");
			choices.Push("Ben... justement...");
			textLineEn.Push(string.Empty);
			textLineEn.Push(string.Empty);
			scriptNPCDial.GetText(textLine, textLineEn);
			scriptNPCDial.GetChoices(choices, choicesEn);
			break;
		case 8:
			textLine.Push("Pfff... T'es vraiment grave à la fin...");
			textLine.Push("Trouves les bouquins, lis les et reviens quand tu sera prêt !");
			choices.Push("Ok, ok...");
			textLineEn.Push(string.Empty);
			textLineEn.Push(string.Empty);
			scriptNPCDial.GetText(textLine, textLineEn);
			scriptNPCDial.GetChoices(choices, choicesEn);
			break;
		// Blocks 9 to 14 are the quiz. Every answer moves on to the next block, so the player
		// always reaches block 15 whatever they pick.
		case 9:
			textLine.Push("Ok, première question.");
			textLine.Push("Pourquoi la nuit est-elle la meilleure des saisons ?");
			choices.Push("C'est pas une saison !");
			choices.Push("Elle alimente le Myrne en lumière");
			choices.Push("Elle aide certaines plantes a pousser");
			choices.Push("Elle fait apparaitre les étoiles");
			textLineEn.Push(string.Empty);
			textLineEn.Push(string.Empty);
			scriptNPCDial.GetText(textLine, textLineEn);
			scriptNPCDial.GetChoices(choices, choicesEn);
			break;
		case 10:
			textLine.Push("Deuxième question :");
			textLine.Push("Parle-moi de notre dieu.");
			choices.Push("Il a créé la nuit");
			choices.Push("Il vit dans un ananas sous la mer");
			choices.Push("Il repose dans la cité de R'lyeh... sous la mer");
			choices.Push("Il se déplace dans le ciel, sur un cheval");
			textLineEn.Push(string.Empty);
			textLineEn.Push(string.Empty);
			scriptNPCDial.GetText(textLine, textLineEn);
			scriptNPCDial.GetChoices(choices, choicesEn);
			break;
		case 11:
			textLine.Push("On continue :");
			textLine.Push("Quel outil, Nocto nous a--t-il apporté ?");
			choices.Push("L'Ouvreur de Nuit");
			choices.Push("L'Illuminateur d'Etoiles");
			choices.Push("Le Générateur de Nuit");
			choices.Push("La Ponceuse");
			textLineEn.Push(string.Empty);
			textLineEn.Push(string.Empty);
			scriptNPCDial.GetText(textLine, textLineEn);
			scriptNPCDial.GetChoices(choices, choicesEn);
			break;
		case 12:
			textLine.Push("C'est presque terminé :");
			textLine.Push("Nocto réchauffe no coeurs et nos...");
			choices.Push("Pic-nics");
			choices.Push("Tuniques");
			choices.Push("Lits");
			choices.Push("Marmites");
			textLineEn.Push(string.Empty);
			textLineEn.Push(string.Empty);
			scriptNPCDial.GetText(textLine, textLineEn);
			scriptNPCDial.GetChoices(choices, choicesEn);
			break;
		case 13:
			textLine.Push("Avant-dernière question :");
			textLine.Push("Comment Nocto a-t-il constaté les bienfaits de la Nuit ?");
			choices.Push("Elle illumine les étoiles");
			choices.Push("Elle allume le Myrne");
			choices.Push("Parce qu'elle crée les rêves");
			choices.Push("Ce n'est pas dit dans les Commandements");
			textLineEn.Push(string.Empty);
			textLineEn.Push(string.Empty);
			scriptNPCDial.GetText(textLine, textLineEn);
			scriptNPCDial.GetChoices(choices, choicesEn);
			break;
		case 14:
			textLine.Push("La dernière :");
			textLine.Push("Pourquoi choisissons nous la vie sous terre ?");
			choices.Push("La nuit y est éternelle");
			choices.Push("Il y fait plus chaud");
			choices.Push("Il y fait moins chaud");
			choices.Push("Personne ne nous dérange là-dessous");
			textLineEn.Push(string.Empty);
			textLineEn.Push(string.Empty);
			scriptNPCDial.GetText(textLine, textLineEn);
			scriptNPCDial.GetChoices(choices, choicesEn);
			break;
		case 15:
			textLine.Push("Ok, voyons voir ça.");
			textLine.Push("Hmm...");
			// Slot 0 holds the pass line and slot 1 the fail line. The one that does not apply is
			// a single space, so both indexes always exist. For example, with no fail recorded the
			// choices are "J'ai réussi ?" and " ", and picking 0 leads to block 17.
			if (!Switches.HasSwitch("testSecteFail"))
			{
				choices.Push("J'ai réussi ?");
			}
			else
			{
				choices.Push(" ");
			}
			if (Switches.HasSwitch("testSecteFail"))
			{
				choices.Push("Heu... J'ai réussi ?");
			}
			else
			{
				choices.Push(" ");
			}
			textLineEn.Push(string.Empty);
			textLineEn.Push(string.Empty);
			scriptNPCDial.GetText(textLine, textLineEn);
			scriptNPCDial.GetChoices(choices, choicesEn);
			break;
		case 16:
			textLine.Push("Non... Pas terrible tout ça...");
			textLine.Push("Reviens me voir quand tu prendras vraiment ça au sérieux...");
			choices.Push("D'accord...");
			textLineEn.Push(string.Empty);
			textLineEn.Push(string.Empty);
			scriptNPCDial.GetText(textLine, textLineEn);
			scriptNPCDial.GetChoices(choices, choicesEn);
			break;
		case 17:
			textLine.Push("Oui ! Bravo !");
			textLine.Push("Tu as pouvoir descendre avec nous.");
			choices.Push("Super, comment on fait ?");
			textLineEn.Push(string.Empty);
			textLineEn.Push(string.Empty);
			scriptNPCDial.GetText(textLine, textLineEn);
			scriptNPCDial.GetChoices(choices, choicesEn);
			break;
		// Pushes blank lines and no choices, so NPCDialog gets an empty choice list.
		case 18:
			textLine.Push(string.Empty);
			textLine.Push(string.Empty);
			textLineEn.Push(string.Empty);
			textLineEn.Push(string.Empty);
			scriptNPCDial.GetText(textLine, textLineEn);
			scriptNPCDial.GetChoices(choices, choicesEn);
			break;
		}
		// Runs after the hand-off, so the next GetText or Jump starts from empty lists.
		ClearArrays();
	}

	/// <summary>
	/// Routes the picked choice index for the block currently shown. Each case clears the arrays
	/// first, so a Jump rebuilds the next block from empty lists. An index that a case does not
	/// test leaves the block unchanged. The ifs test distinct values, so at most one branch runs.
	/// </summary>
	public virtual void GetReply(int choixFait)
	{
		switch (scriptNPCDial.blocDisplayed)
		{
		// Choice 0 closes the window and leaves the next talk starting at block 0 again; choice 1
		// asks about the cult.
		case 0:
			ClearArrays();
			if (choixFait == 0)
			{
				End(0);
			}
			if (choixFait == 1)
			{
				Jump(1);
			}
			break;
		case 1:
			ClearArrays();
			if (choixFait == 0)
			{
				Jump(2);
			}
			break;
		case 2:
			ClearArrays();
			if (choixFait == 0)
			{
				Jump(3);
			}
			break;
		// Choice 1 skips the explanation blocks and goes straight to the quiz at block 9. Block 5
		// offers the same shortcut.
		case 3:
			ClearArrays();
			if (choixFait == 0)
			{
				Jump(4);
			}
			if (choixFait == 1)
			{
				Jump(9);
			}
			break;
		case 4:
			ClearArrays();
			if (choixFait == 0)
			{
				Jump(5);
			}
			if (choixFait == 1)
			{
				Jump(6);
			}
			break;
		case 5:
			ClearArrays();
			if (choixFait == 0)
			{
				Jump(6);
			}
			if (choixFait == 1)
			{
				Jump(9);
			}
			break;
		case 6:
			ClearArrays();
			if (choixFait == 0)
			{
				Jump(7);
			}
			break;
		case 7:
			ClearArrays();
			if (choixFait == 0)
			{
				Jump(8);
			}
			break;
		// End(3) closes the window and stores block 3, so the next talk resumes at the test
		// prompt.
		case 8:
			ClearArrays();
			if (choixFait == 0)
			{
				End(3);
			}
			break;
		case 9:
			ClearArrays();
			if (choixFait == 0)
			{
				// AddSwitch can be hit by several wrong answers. One wrong answer is enough; the
				// flag is cleared once the player accepts the failure (block 16).
				Switches.AddSwitch("testSecteFail");
				Jump(10);
			}
			if (choixFait == 1)
			{
				Jump(10);
			}
			if (choixFait == 2)
			{
				Switches.AddSwitch("testSecteFail");
				Jump(10);
			}
			if (choixFait == 3)
			{
				Switches.AddSwitch("testSecteFail");
				Jump(10);
			}
			break;
		// The answer that leaves the switch alone is index 1 in block 9, 3 here, 2 in block 11, 3
		// in block 12, and 0 in blocks 13 and 14. So picking 1, 3, 2, 3, 0, 0 from block 9 reaches
		// block 15 with no fail recorded.
		case 10:
			ClearArrays();
			if (choixFait == 0)
			{
				Switches.AddSwitch("testSecteFail");
				Jump(11);
			}
			if (choixFait == 1)
			{
				Switches.AddSwitch("testSecteFail");
				Jump(11);
			}
			if (choixFait == 2)
			{
				Switches.AddSwitch("testSecteFail");
				Jump(11);
			}
			if (choixFait == 3)
			{
				Jump(11);
			}
			break;
		case 11:
			ClearArrays();
			if (choixFait == 0)
			{
				Switches.AddSwitch("testSecteFail");
				Jump(12);
			}
			if (choixFait == 1)
			{
				Switches.AddSwitch("testSecteFail");
				Jump(12);
			}
			if (choixFait == 2)
			{
				Jump(12);
			}
			if (choixFait == 3)
			{
				Switches.AddSwitch("testSecteFail");
				Jump(12);
			}
			break;
		case 12:
			ClearArrays();
			if (choixFait == 0)
			{
				Switches.AddSwitch("testSecteFail");
				Jump(13);
			}
			if (choixFait == 1)
			{
				Switches.AddSwitch("testSecteFail");
				Jump(13);
			}
			if (choixFait == 2)
			{
				Switches.AddSwitch("testSecteFail");
				Jump(13);
			}
			if (choixFait == 3)
			{
				Jump(13);
			}
			break;
		case 13:
			ClearArrays();
			if (choixFait == 0)
			{
				Jump(14);
			}
			if (choixFait == 1)
			{
				Switches.AddSwitch("testSecteFail");
				Jump(14);
			}
			if (choixFait == 2)
			{
				Switches.AddSwitch("testSecteFail");
				Jump(14);
			}
			if (choixFait == 3)
			{
				Switches.AddSwitch("testSecteFail");
				Jump(14);
			}
			break;
		case 14:
			ClearArrays();
			if (choixFait == 0)
			{
				Jump(15);
			}
			if (choixFait == 1)
			{
				Switches.AddSwitch("testSecteFail");
				Jump(15);
			}
			if (choixFait == 2)
			{
				Switches.AddSwitch("testSecteFail");
				Jump(15);
			}
			if (choixFait == 3)
			{
				Switches.AddSwitch("testSecteFail");
				Jump(15);
			}
			break;
		// Picking a blank slot (choice 0 with a fail recorded, or choice 1 without one) jumps back
		// to 15 and redisplays the same prompt instead of ending.
		case 15:
			ClearArrays();
			if (choixFait == 0 && !Switches.HasSwitch("testSecteFail"))
			{
				Jump(17);
			}
			else if (choixFait == 0 && Switches.HasSwitch("testSecteFail"))
			{
				Jump(15);
			}
			if (choixFait == 1 && Switches.HasSwitch("testSecteFail"))
			{
				Jump(16);
			}
			else if (choixFait == 1 && !Switches.HasSwitch("testSecteFail"))
			{
				Jump(15);
			}
			break;
		case 16:
			ClearArrays();
			if (choixFait == 0)
			{
				// After a failure, End(3) sends the next talk back to the test prompt, and the
				// retake starts with no fail.
				Switches.RemoveSwitch("testSecteFail");
				End(3);
			}
			break;
		// Reaching block 17 requires the switch to be unset, so this path has nothing to remove.
		case 17:
			ClearArrays();
			if (choixFait == 0)
			{
				Jump(18);
			}
			break;
		// Only clears the arrays; blocDisplayed stays at 18.
		case 18:
			ClearArrays();
			break;
		}
	}

	/// <summary>
	/// Assigns new arrays rather than emptying the old ones, so arrays already handed to NPCDialog
	/// are not altered.
	/// </summary>
	public virtual void ClearArrays()
	{
		choices = new UnityScript.Lang.Array();
		choicesEn = new UnityScript.Lang.Array();
		textLine = new UnityScript.Lang.Array();
		textLineEn = new UnityScript.Lang.Array();
	}

	/// <summary>
	/// Moves to another block inside the open window: it sets the block, then calls GetText at once
	/// so the new text and choices appear.
	/// </summary>
	public virtual void Jump(int nextHop)
	{
		scriptNPCDial.blocDisplayed = nextHop;
		GetText();
	}

	/// <summary>
	/// Hides the window and stores nextHop as the block GetText will build the next time it runs.
	/// </summary>
	public virtual void End(int nextHop)
	{
		scriptNPCDial.Display(false);
		scriptNPCDial.blocDisplayed = nextHop;
		ClearArrays();
	}

	public virtual void Main()
	{
	}
}
