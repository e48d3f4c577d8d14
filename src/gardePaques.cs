/*
 * Gives one NPC a two-bloc bilingual dialogue in the same bloc scheme. GetText fills French and
 * English line and choice arrays for the current NPCDialog bloc. GetReply either jumps from bloc 0
 * to bloc 1 or ends on bloc 0, so each closing path stores the opening bloc. AttackPlayer
 * separately turns the NPC hostile and puts the player on its aggro list.
 */
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class gardePaques : MonoBehaviour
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
			textLine.Push("Vous devez sauver Pâques !");
			textLine.Push("Les cultistes du Lapin ont attaqué le village et caché les oeufs... C'est horrible !");
			textLine.Push("Tuez les cultistes et retrouvez tous les oeufs.");

			choices.Push("D'accord !");
			choices.Push("C'est pas à vous de le faire ?");


			textLineEn.Push("You have to save Easter!");
			textLineEn.Push("The Cultists of the Bunny attacked the village and hid the eggs... It's awful!");
			textLineEn.Push("Kill the cultists and find back all the eggs.");
			choicesEn.Push("Alright!");
			choicesEn.Push("Wait, isn't that your job?");
			scriptNPCDial.GetText(textLine, textLineEn);
			scriptNPCDial.GetChoices(choices, choicesEn);
		break;

		case 01:
			textLine.Push("Heu... Ben...");
			// Random.Range with int arguments excludes the upper bound, so this yields 0 or 1 with
			// equal odds.
			if(Random.Range(0, 2) == 0)
			{
				textLine.Push("J'ai piscine !");
			}
			else
			{
				textLine.Push("Je dois garder le chateau.");
			}

			choices.Push("Je vois...");


			textLineEn.Push("Well... I...");
			// A second independent draw picks the English line, so the two languages can show
			// different excuses on the same visit.
			if(Random.Range(0, 2) == 0)
			{
				textLineEn.Push("I have a dentist appointment...");
			}
			else
			{
				textLineEn.Push("I must guard the castle.");
			}
			choicesEn.Push("I see...");
			scriptNPCDial.GetText(textLine, textLineEn);
			scriptNPCDial.GetChoices(choices, choicesEn);
		break;

		}

		// Replaces the arrays, leaving the ones handed to NPCDialog untouched.
		ClearArrays();
	}

	public void GetReply(int choixFait)
	{
		switch(scriptNPCDial.blocDisplayed)
		{
		// Choice 0 accepts and closes; choice 1 asks why and shows bloc 1, whose only reply also
		// closes on bloc 0.
		case 00:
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

		case 01:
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
		scriptNPCDial.Display(false);
		scriptNPCDial.blocDisplayed = nextHop;
		ClearArrays();
	}

	public void AttackPlayer()
	{
		// Sets the hate flag, then adds the player's transform to the aggro list, looking the
		// player up by its Player tag at call time.
		scriptNPC.hatePlayer = true;
		scriptNPC.AddToAggro(GameObject.FindWithTag("Player").transform);
	}
	
	public void Main()
	{	
	}

}
