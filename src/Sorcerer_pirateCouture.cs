/*
 * Runs one NPC's branching conversation as a small state machine keyed by
 * scriptNPCDial.blocDisplayed, the block index kept on the NPCDialog component of the same object.
 * Start registers this component as that dialog's sDialogue. GetText builds parallel French and
 * English lines and choices for the current block and hands them over. GetReply maps the chosen
 * index to a Jump, which moves on and rebuilds the text at once, or an End, which hides the dialog
 * and stores the block the next conversation opens with.
 */
using System;
using UnityEngine;

[Serializable]
[AddComponentMenu("Scripts/- Dialogues/Sorcerer_pirateCouture")]
public class Sorcerer_pirateCouture : MonoBehaviour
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

	public Sorcerer_pirateCouture()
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
		// arrRefresh is created only in the editor, and Update treats a null arrRefresh as the
		// sign that Start's component lookups must run again.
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
		// The bool cast is Unity's object test, so a missing or destroyed Emotions component gives
		// a printed notice instead of a call.
		if (!(bool)sEmotions)
		{
			print(name + " n'a pas de script Emotions.js");
		}
		else
		{
			// This overload starts the Emotions result as a coroutine and passes the extra wait
			// argument; the overload below calls Emotions directly and starts no coroutine.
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
		// Switches is fetched by its type name as a string and Inventory by type, and both are
		// cached for later blocks.
		GameObject player = GameObject.FindGameObjectWithTag("Player");
		Switches = (Switches)player.GetComponent("Switches");
		Inventaire = (Inventory)player.GetComponent(typeof(Inventory));
	}

	public virtual void GetText()
	{
		// The player components are resolved lazily, on the first GetText and again whenever
		// either one is null.
		if (!(bool)Switches || !(bool)Inventaire)
		{
			GetPlayer();
		}
		int blocDisplayed = scriptNPCDial.blocDisplayed;
		if (blocDisplayed == 0)
		{
			// Each block pushes one endOrJump flag per choice, in choice order; true lines up with
			// choices whose reply calls End, and false with those that call Jump.
			endOrJump.Push(false);
			endOrJump.Push(false);
			textLine.Push("* Il a l'air ivre et énervé *");
			textLine.Push("*Hips !* Pourquoi que tu viens me parler ? Quoi ?!");
			choices.Push("Calme toi, je discute juste avec tout le monde");
			choices.Push("Je crois que je vais te laisser");
			textLineEn.Push("* He seems to be drunk and very mad *");
			textLineEn.Push("*Hips!* Why are yaRRR talking to me? WHAT?!");
			choicesEn.Push("Calm down, I'm juste chatting with everyone");
			choicesEn.Push("I think I'll leave you alone");
			scriptNPCDial.GetText(textLine, textLineEn);
			scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);
		}
		else if (blocDisplayed == 1)
		{
			endOrJump.Push(false);
			endOrJump.Push(false);
			textLine.Push("T'es v'nu t'foutre d'ma gueule, zé ça ?!");
			textLine.Push("Oui, je fais de la couture, ET ALORS ?! *Hips !* Faut bien que quelqu'un z'le fasse...");
			choices.Push("De la couture ?");
			choices.Push("J'en fais aussi pour réparer mes habits");
			textLineEn.Push("D'ya came to mock me?");
			textLineEn.Push("Yes, I be sewing things, SO WHAT?! *Hips!* Som'one hiarrrZ to be...");
			choicesEn.Push("Sewing?");
			choicesEn.Push("I do repair my clothes too, from time to time");
			scriptNPCDial.GetText(textLine, textLineEn);
			scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);
		}
		else if (blocDisplayed == 2)
		{
			endOrJump.Push(true);
			textLine.Push("Cette fois je vais pas me laisser f-hiaRRr !");
			textLine.Push("* Il hurle * JE VAIS TE MASSACRER !");
			choices.Push("Mais...");
			textLineEn.Push("Dis time, I will not let it happen!");
			textLineEn.Push("*Screaming* I'LL MURDER YOU!");
			choicesEn.Push("But...");
			scriptNPCDial.GetText(textLine, textLineEn);
			scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);
		}
		else if (blocDisplayed == 3)
		{
			endOrJump.Push(false);
			textLine.Push("J'en ai... *Beurp* m-hiarRR de ces aventuriers !");
			textLine.Push("Toujours à s'croire au-d'zus d'tout le monde !");
			choices.Push("Mais pas du tout...");
			textLineEn.Push("I be... *Burp* sick of those adventurerz!");
			textLineEn.Push("Always thinking they're better than... *Hips!*... others!");
			choicesEn.Push("No, that's not the case");
			scriptNPCDial.GetText(textLine, textLineEn);
			scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);
		}
		// ClearArrays assigns new Array objects rather than emptying the old ones, so this class
		// does not alter the arrays just passed to scriptNPCDial; a block with no branch pushes
		// and passes nothing.
		ClearArrays();
	}

	/// <summary>
	/// choixFait indexes the choices pushed for the current block; an unmatched block changes
	/// nothing, and an unmatched index only resets the arrays.
	/// </summary>
	public virtual void GetReply(int choixFait)
	{
		int blocDisplayed = scriptNPCDial.blocDisplayed;
		if (blocDisplayed == 0)
		{
			ClearArrays();
			// Both answers lead to block 1, so the choice changes only the player's line.
			if (choixFait == 0)
			{
				Jump(1);
			}
			if (choixFait == 1)
			{
				Jump(1);
			}
		}
		else if (blocDisplayed == 1)
		{
			ClearArrays();
			if (choixFait == 0)
			{
				// Block 1 goes on to block 3, and block 3 leads back to block 2, so the blocks are
				// shown in the order 0, 1, 3, 2.
				Jump(3);
			}
			if (choixFait == 1)
			{
				Jump(3);
			}
		}
		else if (blocDisplayed == 2)
		{
			ClearArrays();
			if (choixFait == 0)
			{
				scriptNPC.HatePlayer();
				StaticVariables.mainMenu.ProgressHF(2);
				// End(2) makes the next conversation reopen at the threat in block 2, whose only
				// reply repeats HatePlayer and ProgressHF(2).
				End(2);
			}
		}
		else if (blocDisplayed == 3)
		{
			ClearArrays();
			if (choixFait == 0)
			{
				Jump(2);
			}
		}
	}

	public virtual void ClearArrays()
	{
		choices = new UnityScript.Lang.Array();
		choicesEn = new UnityScript.Lang.Array();
		endOrJump = new UnityScript.Lang.Array();
		textLine = new UnityScript.Lang.Array();
		textLineEn = new UnityScript.Lang.Array();
	}

	public virtual void Jump(int nextHop)
	{
		// The block must be set before GetText runs, because GetText reads it back from
		// scriptNPCDial.
		scriptNPCDial.blocDisplayed = nextHop;
		GetText();
	}

	public virtual void End(int nextHop)
	{
		// End does not call GetText, so the block stored here is only shown the next time GetText
		// runs.
		scriptNPCDial.Display(false);
		scriptNPCDial.blocDisplayed = nextHop;
		ClearArrays();
	}
}
