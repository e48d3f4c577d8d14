/*
 * Defines a three-bloc dialogue in the same bloc scheme, with placeholder lines. GetText fills the
 * current NPCDialog bloc's lines and choices, and GetReply moves between blocs. No player
 * components are fetched here, so nothing in the replies depends on Switches or Inventory.
 */
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
[AddComponentMenu("Scripts/- Dialogues/gardeTychoPrison")]
public class gardeTychoPrison : MonoBehaviour
{
	private Switches Switches;
	private NPCDialog scriptNPCDial;
	private NPC scriptNPC;
	private Stats sStats;
	private Inventory Inventaire;
	private Array textLine = new Array();					// Le texte du bloc affiché
	private Array textLineEn = new Array();
	private int choixFait;						// Enregistre le numéro du choix fait par le joueur
	public int numberOfChoicesMax = 4;					// Nombre maximum de boutons de choix de réponses possible dans ce bloc de dialogue
	private Array choices = new Array();					// Les choix possibles du joueur dans ce bloc de dialogue
	private Array choicesEn = new Array();
	private Array arrRefresh;					// Tableau servant à savoir si l'intitialisation doit être rejouée ou non
	
	public void Start()
	{	
		scriptNPCDial = GetComponent<NPCDialog>();
		scriptNPCDial.sDialogue = this;
		scriptNPC = GetComponent<NPC>();
		sStats = GetComponent<Stats>();
		if (Application.isEditor)
		{
		arrRefresh = new Array();
		}
	}
	
	public void Update()
	{	
		if (Application.isEditor && arrRefresh == null) {
		Start();
		}
	}

	public void GetText()
	{
		switch(scriptNPCDial.blocDisplayed)
		{

		case 00:
			textLine.Push("Ligne 1");
			textLine.Push("Ligne 2");

			choices.Push("Choix 1");
			choices.Push("Choix 2");


			textLineEn.Push("");
			textLineEn.Push("");
			scriptNPCDial.GetText(textLine, textLineEn);
			scriptNPCDial.GetChoices(choices, choicesEn);
		break;

		case 01:
			textLine.Push("1");
			textLine.Push("");

			choices.Push("Au revoir");


			textLineEn.Push("");
			textLineEn.Push("");
			scriptNPCDial.GetText(textLine, textLineEn);
			scriptNPCDial.GetChoices(choices, choicesEn);
		break;

		case 02:
			textLine.Push("2");
			textLine.Push("");

			choices.Push("Au revoir");


			textLineEn.Push("");
			textLineEn.Push("");
			scriptNPCDial.GetText(textLine, textLineEn);
			scriptNPCDial.GetChoices(choices, choicesEn);
		break;



		}

		// Fresh arrays for the next bloc; the previous ones stay with NPCDialog.
		ClearArrays();
	}

	public void GetReply(int choixFait)
	{
		switch(scriptNPCDial.blocDisplayed)
		{
		// Choice 0 shows bloc 1, whose only reply returns to bloc 0 with the dialog still open.
		// Choice 1 shows bloc 2, whose reply closes the dialog on bloc 0. The conversation can
		// therefore loop through blocs 0 and 1 indefinitely.
		case 00:
			ClearArrays();
			if (choixFait == 0)
			{
				Jump(1);
			}

			if (choixFait == 1)
			{
				Jump(2);
			}
		break;

		case 01:
			ClearArrays();
			if (choixFait == 0)
			{
				// Jump, not End: the dialog stays visible and bloc 0 is rendered again.
				Jump(0);
			}
		break;

		case 02:
			ClearArrays();
			if (choixFait == 0)
			{
				End(0);
			}
		break;



		}

	}

	public void ClearArrays()
	{
		choices = new Array();
		choicesEn = new Array();
		textLine = new Array();
		textLineEn = new Array();
	}

	public void Jump(int nextHop)
	{
		scriptNPCDial.blocDisplayed = nextHop;
		GetText();
	}

	public void End(int nextHop)
	{
		// Hides first, then stores the bloc that a later GetText will render.
		scriptNPCDial.Display(false);
		scriptNPCDial.blocDisplayed = nextHop;
		ClearArrays();
	}
	
	public void Main()
	{	
	}

}
