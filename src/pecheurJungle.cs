/*
 * Runs a fisherman's fetch quest as numbered dialogue blocks, with the current block kept in the
 * sibling NPCDialog's blocDisplayed. Blocks 0 to 3 offer the quest and register it with
 * Switches.Quest("Add", ...). End(4) then makes later talks open at block 4, which checks the
 * player's Inventory for "panierPecheur". With that item, blocks 5 and 6 call
 * InstantiateItem.CreateChoice(0) on this GameObject and mark the quest as succeeded. GetText
 * builds each block's lines and choices, and GetReply routes the picked index, using Jump to stay
 * open and End to close and set the next opening block.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
[AddComponentMenu("Scripts/- Dialogues/pecheurJungle")]
public class pecheurJungle : MonoBehaviour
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
	/// Binds the sibling NPCDialog and registers this script as its sDialogue. This must run before
	/// GetText or GetReply, since both read scriptNPCDial.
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

	/// <summary>
	/// Fetches the player's Switches and Inventory when either is missing. Block 4 reads Inventaire
	/// and GetReply writes quest state through Switches.
	/// </summary>
	public virtual void GetText()
	{
		if (!((bool)Switches) || !((bool)Inventaire))
		{
			GetPlayer();
		}
		switch (scriptNPCDial.blocDisplayed)
		{
		case 0:
			textLine.Push("Nom d'un sanglion !");
			textLine.Push("J'ai oublié mon panier de déjeuner !");
			choices.Push("Salut !");
			textLineEn.Push(string.Empty);
			textLineEn.Push(string.Empty);
			scriptNPCDial.GetText(textLine, textLineEn);
			scriptNPCDial.GetChoices(choices, choicesEn);
			break;
		case 1:
			textLine.Push("Hé ! Tu te rends au village ?");
			textLine.Push("Ca te dirait de te rendre utile ?");
			choices.Push("Boarf, pourquoi pas...");
			choices.Push("J'ai pas trop le temps là");
			textLineEn.Push(string.Empty);
			textLineEn.Push(string.Empty);
			scriptNPCDial.GetText(textLine, textLineEn);
			scriptNPCDial.GetChoices(choices, choicesEn);
			break;
		case 2:
			textLine.Push("Tu sais passer chez moi et demander mon déjeuner à mon fils ?");
			textLine.Push("J'habite la maison avec le toit vert.");
			choices.Push("Toit vert, c'est noté");
			textLineEn.Push(string.Empty);
			textLineEn.Push(string.Empty);
			scriptNPCDial.GetText(textLine, textLineEn);
			scriptNPCDial.GetChoices(choices, choicesEn);
			break;
		case 3:
			textLine.Push("Merci mon gars !");
			textLine.Push("Reviens vite, je meurs de faim.");
			choices.Push("Oui oui");
			textLineEn.Push(string.Empty);
			textLineEn.Push(string.Empty);
			scriptNPCDial.GetText(textLine, textLineEn);
			scriptNPCDial.GetChoices(choices, choicesEn);
			break;
		case 4:
			textLine.Push("*Son estomac gargouille lorsqu'il vous voit*");
			textLine.Push("T'as trouvé mon panier ?");
			choices.Push("Pas encore");
			// Slot 1 is always filled so indexes stay fixed. It shows text only when HasItem
			// finds "panierPecheur" (it returns -1 when it does not).
			if (Inventaire.HasItem("panierPecheur") != -1)
			{
				choices.Push("Oui... [Sarcastique] Merci pour les indications super claires");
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
		case 5:
			textLine.Push("Ah bah de rien !");
			textLine.Push("J'ai toujours été très doué pour donner des indications !");
			choices.Push("Pfff....");
			textLineEn.Push(string.Empty);
			textLineEn.Push(string.Empty);
			scriptNPCDial.GetText(textLine, textLineEn);
			scriptNPCDial.GetChoices(choices, choicesEn);
			break;
		case 6:
			textLine.Push("Tiens au fait, v'la quelque chose pour te remercier.");
			textLine.Push("*Il vous lance un poisson*");
			choices.Push("Vous auriez pu manger ça en fait");
			textLineEn.Push(string.Empty);
			textLineEn.Push(string.Empty);
			scriptNPCDial.GetText(textLine, textLineEn);
			scriptNPCDial.GetChoices(choices, choicesEn);
			break;
		case 7:
			textLine.Push("Je... Huuuuh...");
			textLine.Push("...Heu...");
			choices.Push("Allez, salut !");
			textLineEn.Push(string.Empty);
			textLineEn.Push(string.Empty);
			scriptNPCDial.GetText(textLine, textLineEn);
			scriptNPCDial.GetChoices(choices, choicesEn);
			break;
		case 8:
			textLine.Push("Gneeeeuuuuuu....");
			textLine.Push("Errrmmm.... J... Je...");
			choices.Push("...");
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
		// Choice 1 declines and closes the window; the next talk opens at block 0 again.
		case 1:
			ClearArrays();
			if (choixFait == 0)
			{
				Jump(2);
			}
			if (choixFait == 1)
			{
				End(0);
			}
			break;
		// The quest is added only when the player accepts at block 2. End(4) from block 3 then
		// makes later talks open at the basket check.
		case 2:
			ClearArrays();
			if (choixFait == 0)
			{
				Switches.Quest("Add", "[Quest]DejeunerPecheur");
				Jump(3);
			}
			break;
		case 3:
			ClearArrays();
			if (choixFait == 0)
			{
				End(4);
			}
			break;
		case 4:
			ClearArrays();
			if (choixFait == 0)
			{
				End(4);
			}
			// Without the basket, the blank slot 1 just redisplays block 4. The -1 test
			// matches the one used when the choice was built.
			if (choixFait == 1 && Inventaire.HasItem("panierPecheur") != -1)
			{
				Jump(5);
			}
			else if (choixFait == 1 && Inventaire.HasItem("panierPecheur") == -1)
			{
				Jump(4);
			}
			break;
		// The InstantiateItem component must exist on this GameObject, because the lookup result
		// is used directly. CreateChoice(0) runs before block 6 is shown.
		case 5:
			ClearArrays();
			if (choixFait == 0)
			{
				((InstantiateItem)GetComponent(typeof(InstantiateItem))).CreateChoice(0);
				Jump(6);
			}
			break;
		// The quest is marked as succeeded only here, which can be reached only after block 5 has
		// run.
		case 6:
			ClearArrays();
			if (choixFait == 0)
			{
				Switches.Quest("Succeed", "[Quest]DejeunerPecheur");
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
		// End(8) stores block 8, whose own reply ends at 8 again, so every later talk replays this
		// block.
		case 8:
			ClearArrays();
			if (choixFait == 0)
			{
				End(8);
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

	public virtual void Jump(int nextHop)
	{
		scriptNPCDial.blocDisplayed = nextHop;
		GetText();
	}

	/// <summary>
	/// Hides the window and stores nextHop as the block built on the next GetText.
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
