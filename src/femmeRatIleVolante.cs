/*
 * Runs the rat-quest dialogue for one NPC with the same bloc scheme: GetText builds a bloc's lines
 * and choices for the NPCDialog on this object, and GetReply moves between blocs via Jump or
 * closes via End. Replies also touch the player's Switches. Bloc 2 adds the quest and ends on bloc
 * 3. Bloc 3 checks the ratDebutTue switch. Bloc 4 marks the quest succeeded and parks the NPC on
 * bloc 5. Switches is fetched inside GetText, so GetReply relies on GetText having run first.
 */
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
[AddComponentMenu("Scripts/- Dialogues/femmeRatIleVolante")]
public class femmeRatIleVolante : MonoBehaviour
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
		
	public void GetPlayer()
	{
		GameObject player = GameObject.FindGameObjectWithTag("Player");
		Switches = player.GetComponent("Switches") as Switches;
		Inventaire = player.GetComponent<Inventory>();
	}

	public void GetText()
	{
		// GetPlayer runs on the first call and again whenever either component reference is
		// missing or destroyed.
		if(!Switches || !Inventaire)
		{
			GetPlayer();
		}

		switch(scriptNPCDial.blocDisplayed)
		{

		case 00:
			textLine.Push("Au secours !");
			textLine.Push("Il y a un énorme rat dans ma cave !");

			choices.Push("Je peux vous aider ?");


			textLineEn.Push("");
			textLineEn.Push("");
			scriptNPCDial.GetText(textLine, textLineEn);
			scriptNPCDial.GetChoices(choices, choicesEn);
		break;

		case 01:
			textLine.Push("Oui ! Il faut tuer cette horrible bête !");
			textLine.Push("J'ai peur qu'il mange mes précieux tabourets !");

			choices.Push("Les rats ne mangent pas de bois...");


			textLineEn.Push("");
			textLineEn.Push("");
			scriptNPCDial.GetText(textLine, textLineEn);
			scriptNPCDial.GetChoices(choices, choicesEn);
		break;

		case 02:
			textLine.Push("*Elle ne vous écoute pas*");
			textLine.Push("Tuez-le !");

			choices.Push("D'accord, d'accord...");


			textLineEn.Push("");
			textLineEn.Push("");
			scriptNPCDial.GetText(textLine, textLineEn);
			scriptNPCDial.GetChoices(choices, choicesEn);
		break;

		case 03:
			textLine.Push("Alors ?!");
			textLine.Push("Vous l'avez tué ? Mes tabourets n'ont rien ?");

			// Each condition pushes either the real reply or a blank placeholder, so indexes 0 and
			// 1 keep their meaning whatever the switch state. Before the rat is killed only choice
			// 0 has text; afterwards only choice 1 does.
			if(!Switches.HasSwitch("ratDebutTue"))	{choices.Push("Je dois encore le faire");}		else		{choices.Push(" ");}
			if(Switches.HasSwitch("ratDebutTue"))	{choices.Push("Le rat est mort ! Et vos tabourets sont encore entiers...");}		else		{choices.Push(" ");}


			textLineEn.Push("");
			textLineEn.Push("");
			scriptNPCDial.GetText(textLine, textLineEn);
			scriptNPCDial.GetChoices(choices, choicesEn);
		break;

		case 04:
			textLine.Push("Oh ! Merci, merci, merci !");
			textLine.Push("Voilà pour vous récompenser !");

			choices.Push("Merci");


			textLineEn.Push("");
			textLineEn.Push("");
			scriptNPCDial.GetText(textLine, textLineEn);
			scriptNPCDial.GetChoices(choices, choicesEn);
		break;

		case 05:
			textLine.Push("*Elle est perdue dans ses pensées*");
			textLine.Push("J'espère que cette sale bête n'a pas uriné sur mes tabourets...");

			choices.Push("[La laisser tranquille]");


			textLineEn.Push("");
			textLineEn.Push("");
			scriptNPCDial.GetText(textLine, textLineEn);
			scriptNPCDial.GetChoices(choices, choicesEn);
		break;

		}

		// New arrays, not emptied ones, so what NPCDialog received stays intact.
		ClearArrays();
	}

	public void GetReply(int choixFait)
	{
		switch(scriptNPCDial.blocDisplayed)
		{
		case 00:
			ClearArrays();
			if (choixFait == 0)
			{
				Jump(1);
			}
		break;

		case 01:
			ClearArrays();
			if (choixFait == 0)
			{
				Jump(2);
			}
		break;

		case 02:
			ClearArrays();
			if (choixFait == 0)
			{
				// Accepting the quest also parks the NPC on bloc 3, which is where the next
				// conversation resumes.
				Switches.Quest("Add", "[Quest]tuerRatDebutJeu");

				GetComponent<InstantiateItem>().CreateChoice(0);
				End(3);
			}
		break;

		case 03:
			ClearArrays();
			// Trace with ratDebutTue unset: choice 0 ends on bloc 3, and choice 1 (the blank)
			// re-renders bloc 3. With it set: choice 0 (the blank) re-renders bloc 3, and choice 1
			// calls CreateChoice(1) and moves to bloc 4.
			if (choixFait == 0  && !Switches.HasSwitch("ratDebutTue") )
			{
				End(3);
			}
			else if (choixFait == 0  && Switches.HasSwitch("ratDebutTue") )
			{
				Jump(3);
			}
			if (choixFait == 1 && Switches.HasSwitch("ratDebutTue"))
			{
				GetComponent<InstantiateItem>().CreateChoice(1);
				Jump(4);
			}
			else if (choixFait == 1 && !Switches.HasSwitch("ratDebutTue"))
			{
				Jump(3);
			}		
		break;

		case 04:
			ClearArrays();
			if (choixFait == 0)
			{
				// The quest is marked succeeded only here, after the reward bloc; bloc 5 then ends
				// on itself on every later talk.
				Switches.Quest("Succeed", "[Quest]tuerRatDebutJeu");
				End(5);
			}
		break;

		case 05:
			ClearArrays();
			if (choixFait == 0)
			{
				End(5);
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
	
	public void Main()
	{	
	}

}
