/*
 * Runs a two-block exchange about mages and cakes, keyed on the block number held in the sibling
 * NPCDialog component. GetText fills parallel French and English lines, one answer and one
 * end-or-jump flag for the current block and hands them to NPCDialog. GetReply maps answer 0 of
 * block 0 to Jump(1), which sets block 1 and rebuilds the text, and answer 0 of block 1 to End(0),
 * which hides the dialogue and resets to block 0, so every later conversation replays from the
 * start.
 */
using System;
using UnityEngine;
using Array = UnityScript.Lang.Array;

[Serializable]
[AddComponentMenu("Scripts/- Dialogues/SORCERER_villageoisDivers")]
public class SORCERER_villageoisDivers : MonoBehaviour
{
	private Switches Switches;

	private NPCDialog scriptNPCDial;

	private Emotions sEmotions;

	private NPC scriptNPC;

	private Stats sStats;

	private Inventory Inventaire;

	private Array textLine = new Array();

	private Array textLineEn = new Array();

	private int choixFait;

	public int numberOfChoicesMax;

	private Array choices;

	private Array choicesEn;

	private Array endOrJump;

	/// <summary>
	/// Only assigned in the editor; while it is null there, Update re-runs Start.
	/// </summary>
	private Array arrRefresh;

	public SORCERER_villageoisDivers()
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
	/// In the editor a null arrRefresh triggers Start again; elsewhere this does nothing.
	/// </summary>
	public virtual void Update()
	{
		if (Application.isEditor && arrRefresh == null)
		{
			Start();
		}
	}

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
		// Only blocks 0 and 1 are handled; any other value sends nothing and just resets the
		// arrays.
		int blocDisplayed = scriptNPCDial.blocDisplayed;
		if (blocDisplayed == 0)
		{
			endOrJump.Push(false);
			textLine.Push("Les mages raffolent de petits gateaux.");
			textLine.Push("Apparemment ça améliorerait leurs capacités magiques.");
			choices.Push("Huh ? Ce sont des gateaux magiques ?");
			textLineEn.Push("The mages love cupcakes.");
			textLineEn.Push("Apparently it helps improving their magical abilities.");
			choicesEn.Push("Huh? Those are magic cakes?");
			scriptNPCDial.GetText(textLine, textLineEn);
			scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);
		}
		else if (blocDisplayed == 1)
		{
			// Flag true because GetReply closes this block with End.
			endOrJump.Push(true);
			textLine.Push("Je crois surtout qu'ils sont bourrés de drogue.");
			textLine.Push("C'est sans doute pour ça qu'ils font toujours n'importe quoi !");
			choices.Push("Ça expliquerait ce qui m'est arrivé à cette fameuse fête...");
			textLineEn.Push("More like \"full of drugs\" cakes...");
			textLineEn.Push("Maybe that's why mages are always out of their minds?");
			choicesEn.Push("That would explain what happened to me at that party...");
			scriptNPCDial.GetText(textLine, textLineEn);
			scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);
		}
		// New instances replace the arrays, leaving what NPCDialog received untouched.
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
				// Resetting to 0 makes the next conversation start over from the first block.
				End(0);
			}
		}
	}

	public virtual void ClearArrays()
	{
		choices = new Array();
		choicesEn = new Array();
		endOrJump = new Array();
		textLine = new Array();
		textLineEn = new Array();
	}

	/// <summary>
	/// Sets the block before GetText, which reads blocDisplayed back from NPCDialog.
	/// </summary>
	public virtual void Jump(int nextHop)
	{
		scriptNPCDial.blocDisplayed = nextHop;
		GetText();
	}

	public virtual void End(int nextHop)
	{
		scriptNPCDial.Display(false);
		scriptNPCDial.blocDisplayed = nextHop;
		ClearArrays();
	}
}
