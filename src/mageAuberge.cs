/*
 * Scripts a mostly linear confrontation with one NPC that ends in combat. GetText renders the
 * current NPCDialog bloc, and GetReply mostly steps to the next bloc through Jump. Bloc 4 is the
 * one branch: choice 0 goes through bloc 5 and choice 1 through bloc 8, and both rejoin at bloc 6.
 * Bloc 7's reply switches the NPC to the Monster faction, destroys the NPCDialog component that
 * drove the conversation and closes the dialog.
 */
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
[AddComponentMenu("Scripts/- Dialogues/mageAuberge")]
public class mageAuberge : MonoBehaviour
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
	
	/// <summary>
	/// Needs an NPCDialog on the same object; the reference is cached here and written back so
	/// NPCDialog can reach this component.
	/// </summary>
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
		// Unity's bool conversion on the component references means a destroyed component also
		// triggers GetPlayer.
		if(!Switches || !Inventaire)
		{
			GetPlayer();
		}

		switch(scriptNPCDial.blocDisplayed)
		{

		case 00:
			textLine.Push("*Il lève un sourcil en vous voyant approcher*");
			textLine.Push("Capitaine ?");

			choices.Push("Presque, c'est lui qui m'envoie");


			textLineEn.Push("");
			textLineEn.Push("");
			scriptNPCDial.GetText(textLine, textLineEn);
			scriptNPCDial.GetChoices(choices, choicesEn);
		break;

		// From here the cases use plain integers; 1 and 01 are the same int constant, so matching
		// is unaffected.
		case 1:
			textLine.Push("Grmmbll...");
			textLine.Push("Vous avez l'objet ?");

			choices.Push("Oui");


			textLineEn.Push("");
			textLineEn.Push("");
			scriptNPCDial.GetText(textLine, textLineEn);
			scriptNPCDial.GetChoices(choices, choicesEn);
		break;

		case 2:
			textLine.Push("Parfait !");
			textLine.Push("Montrez moi cette pierre que je vois de quoi il retourne.");

			choices.Push("[Lui montrer l'orbe]");


			textLineEn.Push("");
			textLineEn.Push("");
			scriptNPCDial.GetText(textLine, textLineEn);
			scriptNPCDial.GetChoices(choices, choicesEn);
		break;

		case 3:
			textLine.Push("*Il l'identifie scrupuleusement*");
			textLine.Push("Hmmm...");

			choices.Push("Vous voyez ce que c'est ?");


			textLineEn.Push("");
			textLineEn.Push("");
			scriptNPCDial.GetText(textLine, textLineEn);
			scriptNPCDial.GetChoices(choices, choicesEn);
		break;

		case 4:
			// Choice 0 admits the stone was used and choice 1 denies it; GetReply sends them to
			// blocs 5 and 8.
			textLine.Push("*Son ton se fait menacant* Mais ?! C'est une des pierres de Rez'Hu !");
			textLine.Push("Et vous l'avez utilisée pauvre imbécile !");

			choices.Push("Hey ! Du calme, c'est pas si grave, si ?");
			choices.Push("Hein ?! Je l'ai gardé tout le temps dans mon sac");


			textLineEn.Push("");
			textLineEn.Push("");
			scriptNPCDial.GetText(textLine, textLineEn);
			scriptNPCDial.GetChoices(choices, choicesEn);
		break;

		case 5:
			textLine.Push("Pas si grave ?");
			textLine.Push("Mais vous vous rendez-compte de ce que vous avez fait en activant un de ces pilliers ?");

			choices.Push("Ben... non.");


			textLineEn.Push("");
			textLineEn.Push("");
			scriptNPCDial.GetText(textLine, textLineEn);
			scriptNPCDial.GetChoices(choices, choicesEn);
		break;

		case 6:
			textLine.Push("*Il soupire* Je vois que j'ai affaire à un simple d'esprit.");
			textLine.Push(" Allez, je garde ça *Il commence à ranger la pierre dans son sac*");

			choices.Push("[La lui reprendre des mains] Hey ! C'est au capitaine !");


			textLineEn.Push("");
			textLineEn.Push("");
			scriptNPCDial.GetText(textLine, textLineEn);
			scriptNPCDial.GetChoices(choices, choicesEn);
		break;

		case 7:
			textLine.Push("*Il prépare son arme* Grmmbll...");
			textLine.Push("Vous n'auriez pas dû faire ça.");

			choices.Push("[Se préparer au combat]");


			textLineEn.Push("");
			textLineEn.Push("");
			scriptNPCDial.GetText(textLine, textLineEn);
			scriptNPCDial.GetChoices(choices, choicesEn);
		break;

		case 8:
			textLine.Push("Ne me mentez pas, vous avez activé un pillier, je le sais.");
			textLine.Push("Vous vous rendez compte à quel point c'est grave ?");

			choices.Push("Ben... non.");


			textLineEn.Push("");
			textLineEn.Push("");
			scriptNPCDial.GetText(textLine, textLineEn);
			scriptNPCDial.GetChoices(choices, choicesEn);
		break;

		}

		// Fresh arrays are assigned so the ones passed to NPCDialog are not emptied.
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
				Jump(3);
			}
		break;

		case 03:
			ClearArrays();
			if (choixFait == 0)
			{
				Jump(4);
			}
		break;

		// Worked path: blocs 0, 1, 2, 3 and 4, then bloc 5 for choice 0 or bloc 8 for choice 1,
		// then blocs 6 and 7 and combat. Blocs 5 and 8 differ only in their text; both send their
		// single reply to bloc 6.
		case 04:
			ClearArrays();
			if (choixFait == 0)
			{
				Jump(5);
			}

			if (choixFait == 1)
			{
				Jump(8);
			}
		break;

		case 05:
			ClearArrays();
			if (choixFait == 0)
			{
				Jump(6);
			}
		break;

		case 06:
			ClearArrays();
			if (choixFait == 0)
			{
				Jump(7);
			}
		break;

		case 07:
			ClearArrays();
			if (choixFait == 0)
			{
				// Switches the NPC to the Monster faction and sets eloignementMaxPosDepart to 2,
				// then removes the dialog component.
				scriptNPC.ChangeFaction(Faction.Monster);
				scriptNPC.eloignementMaxPosDepart = 2;
				// Unity's Destroy takes effect at the end of the frame, so End can still call
				// Display on scriptNPCDial right after this line.
				Destroy(GetComponent<NPCDialog>());
				End(7);
			}
		break;

		case 08:
			ClearArrays();
			if (choixFait == 0)
			{
				Jump(6);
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
		// Assigning the bloc before GetText lets GetText render the new bloc while the dialog
		// stays open.
		scriptNPCDial.blocDisplayed = nextHop;
		GetText();
	}

	public void End(int nextHop)
	{
		// Closes the dialog, stores the bloc for a later GetText and drops any pending arrays.
		scriptNPCDial.Display(false);
		scriptNPCDial.blocDisplayed = nextHop;
		ClearArrays();
	}
	
	public void Main()
	{	
	}

}
