/*
 * Runs a guard NPC's conversation on the same block-index scheme. GetText reads
 * scriptNPCDial.blocDisplayed, pushes matching French and English lines, choices and endOrJump
 * flags, and hands them to NPCDialog. GetReply turns the chosen index into a Jump to another
 * block, or an End that hides the dialog and stores the next opening block. Block 0 offers a pass
 * phrase only when the player holds the switch peutEntrerGrottePirates, which Sorcerer_pirateLivre
 * adds when its book quest is accepted. Using that phrase leads to block 2, and later talks open
 * at block 3.
 */
using System;
using UnityEngine;

[Serializable]
[AddComponentMenu("Scripts/- Dialogues/Sorcerer_pirateGoon")]
public class Sorcerer_pirateGoon : MonoBehaviour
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

	public Sorcerer_pirateGoon()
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
		// arrRefresh exists only in the editor, where Update reruns Start while it is null.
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
		// Unity's bool test on the component prints a notice when Emotions is missing or
		// destroyed.
		if (!(bool)sEmotions)
		{
			print(name + " n'a pas de script Emotions.js");
		}
		else
		{
			// This overload runs the Emotions call as a coroutine with the extra wait argument;
			// the other overload calls it directly.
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
		GameObject player = GameObject.FindGameObjectWithTag("Player");
		// Switches is looked up by type name and Inventory by type on the object tagged Player.
		Switches = (Switches)player.GetComponent("Switches");
		Inventaire = (Inventory)player.GetComponent(typeof(Inventory));
	}

	public virtual void GetText()
	{
		// The lookup runs lazily and repeats whenever either cached component is null.
		if (!(bool)Switches || !(bool)Inventaire)
		{
			GetPlayer();
		}
		int blocDisplayed = scriptNPCDial.blocDisplayed;
		if (blocDisplayed == 0)
		{
			endOrJump.Push(false);
			endOrJump.Push(false);
			// There are three flags for three choices, and only the last one, the retreat, ends
			// the talk from this block.
			endOrJump.Push(true);
			textLine.Push("Oh là !");
			textLine.Push("Pas passer !");
			choices.Push("Hein ?");
			// The switch is tested again for the English list, and a blank entry keeps the slot.
			// Choice indices 0 to 2 therefore mean the same thing whether or not the pass phrase
			// is offered.
			if (Switches.HasSwitch("peutEntrerGrottePirates"))
			{
				choices.Push("C'est Elèsa qui m'envoie");
			}
			else
			{
				choices.Push(" ");
			}
			choices.Push("Ok, pas taper, pas taper, je m'en vais");
			textLineEn.Push("Hey! Oh!");
			textLineEn.Push("Not pass!");
			choicesEn.Push("Huh?");
			if (Switches.HasSwitch("peutEntrerGrottePirates"))
			{
				choicesEn.Push("Elèsa sent me");
			}
			else
			{
				choicesEn.Push(" ");
			}
			choicesEn.Push("Sure thing, big boy, don't hit me... please?");
			scriptNPCDial.GetText(textLine, textLineEn);
			scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);
		}
		else if (blocDisplayed == 1)
		{
			endOrJump.Push(true);
			textLine.Push("T'es pas pirate.");
			textLine.Push("Tu passes pas.");
			choices.Push("D'accord");
			textLineEn.Push("Not a pirate.");
			textLineEn.Push("Not pass.");
			choicesEn.Push("Alright");
			scriptNPCDial.GetText(textLine, textLineEn);
			scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);
		}
		else if (blocDisplayed == 2)
		{
			endOrJump.Push(true);
			textLine.Push("* Il regarde vers le quai de la plage *");
			textLine.Push("D'accord. Mais si tu fais le bazar, je tape.");
			choices.Push("D'accord, d'accord");
			textLineEn.Push("* He takes a look towards the beach dock *");
			textLineEn.Push("Okay. But if you make trouble, you're in trouble.");
			choicesEn.Push("Yeah, fine");
			scriptNPCDial.GetText(textLine, textLineEn);
			scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);
		}
		else if (blocDisplayed == 3)
		{
			endOrJump.Push(true);
			textLine.Push("Fais gaffe.");
			textLine.Push("Si tu fais le bazar là-dedans, je tape.");
			choices.Push("Je ferai très attention");
			textLineEn.Push("Hey!");
			textLineEn.Push("You make trouble, you're in trouble.");
			choicesEn.Push("I'll be very careful");
			scriptNPCDial.GetText(textLine, textLineEn);
			scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);
		}
		// The arrays are replaced, not emptied, so those already handed to scriptNPCDial are not
		// touched here.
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
			// HasSwitch is checked again at reply time. Picking the blank slot without the switch
			// just redisplays block 0 through Jump(0). With the switch, Use(false) on this
			// object's Trigger runs before moving to block 2.
			if (choixFait == 1 && Switches.HasSwitch("peutEntrerGrottePirates"))
			{
				((Trigger)GetComponent(typeof(Trigger))).Use(false);
				Jump(2);
			}
			else if (choixFait == 1 && !Switches.HasSwitch("peutEntrerGrottePirates"))
			{
				Jump(0);
			}
			if (choixFait == 2)
			{
				// Backing off stores block 0, so the next talk starts over from the greeting.
				End(0);
			}
		}
		else if (blocDisplayed == 1)
		{
			ClearArrays();
			if (choixFait == 0)
			{
				// A refused player also restarts at block 0 next time.
				End(0);
			}
		}
		else if (blocDisplayed == 2)
		{
			ClearArrays();
			if (choixFait == 0)
			{
				// Once the player is let through, End(3) makes the next talk open at the short
				// warning in block 3, whose reply stores 3 again.
				End(3);
			}
		}
		else if (blocDisplayed == 3)
		{
			ClearArrays();
			if (choixFait == 0)
			{
				End(3);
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
		// The block is set first because GetText reads it from scriptNPCDial.
		scriptNPCDial.blocDisplayed = nextHop;
		GetText();
	}

	public virtual void End(int nextHop)
	{
		// End hides the dialog without building text; the stored block is shown when GetText next
		// runs.
		scriptNPCDial.Display(false);
		scriptNPCDial.blocDisplayed = nextHop;
		ClearArrays();
	}
}
