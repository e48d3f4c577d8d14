/*
 * Runs the father's conversation as numbered blocks stored in the sibling NPCDialog's
 * blocDisplayed, and sets two player switches that gate leaving. Blocks 0 to 2 send the player to
 * the temple and set "canLeaveFirstHouseOfGame". End(3) then makes later talks open at block 3,
 * which checks "pretreDebutAutorisationLeave". Until that switch exists, block 3 loops back
 * through block 2 and closes again; once it exists, block 4 sets "peutQuitterIleDebut" and later
 * talks stay at block 5. GetText builds each block's lines and choices, and GetReply routes the
 * picked index through Jump or End.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
[AddComponentMenu("Scripts/- Dialogues/pereHero")]
public class pereHero : MonoBehaviour
{
	private Switches Switches;

	private NPCDialog scriptNPCDial;

	private NPC scriptNPC;

	private Stats sStats;

	private Inventory Inventaire;

	private UnityScript.Lang.Array textLine = new UnityScript.Lang.Array();

	private UnityScript.Lang.Array textLineEn = new UnityScript.Lang.Array();

	private int choixFait;

	public int numberOfChoicesMax = 4;

	private UnityScript.Lang.Array choices = new UnityScript.Lang.Array();

	private UnityScript.Lang.Array choicesEn = new UnityScript.Lang.Array();

	private UnityScript.Lang.Array arrRefresh;

	/// <summary>
	/// Binds the sibling NPCDialog and registers this script as its sDialogue. Block 3 and GetReply
	/// also need the player's Switches, which GetText fetches on demand.
	/// </summary>
	public virtual void Start()
	{
		scriptNPCDial = (NPCDialog)GetComponent(typeof(NPCDialog));
		scriptNPCDial.sDialogue = (Behaviour)this;
		scriptNPC = (NPC)GetComponent(typeof(NPC));
		sStats = (Stats)GetComponent(typeof(Stats));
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

	public virtual void GetPlayer()
	{
		GameObject gameObject = GameObject.FindGameObjectWithTag("Player");
		Switches = (Switches)gameObject.GetComponent("Switches");
		Inventaire = (Inventory)gameObject.GetComponent(typeof(Inventory));
	}

	public virtual void GetText()
	{
		if (!((bool)Switches) || !((bool)Inventaire))
		{
			GetPlayer();
		}
		switch (scriptNPCDial.blocDisplayed)
		{
		case 0:
			textLine.Push("Ah ! Te voilà enfin réveillé.");
			textLine.Push("Quelque chose d'affreux est arrivé !");
			choices.Push("Ghhh... Hein... Quoi?");
			textLineEn.Push(string.Empty);
			textLineEn.Push(string.Empty);
			scriptNPCDial.GetText(textLine, textLineEn);
			scriptNPCDial.GetChoices(choices, choicesEn);
			break;
		case 1:
			textLine.Push("Il y a eu un problème au temple apparemment.");
			textLine.Push("Tu dois tout de suite t'y rendre, la Haute Plume souhaite te parler.");
			choices.Push("Oh, ok...");
			textLineEn.Push(string.Empty);
			textLineEn.Push(string.Empty);
			scriptNPCDial.GetText(textLine, textLineEn);
			scriptNPCDial.GetChoices(choices, choicesEn);
			break;
		case 2:
			textLine.Push("Passe me voir après.");
			textLine.Push("J'aurai peut-être quelque chose pour toi.");
			choices.Push("D'accord, à tout de suite !");
			textLineEn.Push(string.Empty);
			textLineEn.Push(string.Empty);
			scriptNPCDial.GetText(textLine, textLineEn);
			scriptNPCDial.GetChoices(choices, choicesEn);
			break;
		case 3:
			textLine.Push("Ah !");
			textLine.Push(" Te revoilà déja.");
			// Both slots read "..." when filled. Only the slot matching the switch state gets text
			// and the other is a single space, so index 0 means not yet allowed and index 1 means
			// allowed.
			if (!Switches.HasSwitch("pretreDebutAutorisationLeave"))
			{
				choices.Push("...");
			}
			else
			{
				choices.Push(" ");
			}
			if (Switches.HasSwitch("pretreDebutAutorisationLeave"))
			{
				choices.Push("...");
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
		case 4:
			textLine.Push("Bonne chance pour le voyage qui t'attends !");
			textLine.Push("J'ai préparé mon vieil équipement dans ta chambre. N'oublie pas de le prendre avant de partir.");
			choices.Push("D'accord");
			textLineEn.Push(string.Empty);
			textLineEn.Push(string.Empty);
			scriptNPCDial.GetText(textLine, textLineEn);
			scriptNPCDial.GetChoices(choices, choicesEn);
			break;
		case 5:
			textLine.Push("Hé bien ? Qu'est-ce qu tu fais encore là ?");
			textLine.Push("Tu ne dois pas sauver le monde ou quelque chose comme ça?");
			choices.Push("Si, si, j'y vais...");
			textLineEn.Push(string.Empty);
			textLineEn.Push(string.Empty);
			scriptNPCDial.GetText(textLine, textLineEn);
			scriptNPCDial.GetChoices(choices, choicesEn);
			break;
		}
		ClearArrays();
	}

	public virtual void GetReply(int choixFait)
	{
		switch (scriptNPCDial.blocDisplayed)
		{
		case 0:
			ClearArrays();
			if (choixFait == 0)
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
				// Runs on every pass through block 2, including passes reached again from block 3.
				Switches.AddSwitch("canLeaveFirstHouseOfGame");
				End(3);
			}
			break;
		// Choice 0 without the switch replays block 2, whose reply closes the window back to block
		// 3. Picking a blank slot jumps to 3 and redisplays it.
		case 3:
			ClearArrays();
			if (choixFait == 0 && !Switches.HasSwitch("pretreDebutAutorisationLeave"))
			{
				Jump(2);
			}
			else if (choixFait == 0 && Switches.HasSwitch("pretreDebutAutorisationLeave"))
			{
				Jump(3);
			}
			if (choixFait == 1 && Switches.HasSwitch("pretreDebutAutorisationLeave"))
			{
				Jump(4);
			}
			else if (choixFait == 1 && !Switches.HasSwitch("pretreDebutAutorisationLeave"))
			{
				Jump(3);
			}
			break;
		case 4:
			ClearArrays();
			if (choixFait == 0)
			{
				// Set only after block 3 has seen the permission switch. End(5) then keeps later
				// talks on block 5, whose reply closes at 5 again.
				Switches.AddSwitch("peutQuitterIleDebut");
				End(5);
			}
			break;
		case 5:
			ClearArrays();
			if (choixFait == 0)
			{
				End(5);
			}
			break;
		}
	}

	public virtual void ClearArrays()
	{
		choices = new UnityScript.Lang.Array();
		choicesEn = new UnityScript.Lang.Array();
		textLine = new UnityScript.Lang.Array();
		textLineEn = new UnityScript.Lang.Array();
	}

	/// <summary>
	/// Sets the block, then calls GetText at once so the new content shows in the open window.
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

	public virtual void Main()
	{
	}
}
