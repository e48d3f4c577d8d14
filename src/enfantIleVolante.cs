/*
 * Runs one NPC's numbered dialogue blocs. GetText reads the bloc number held by the NPCDialog on
 * this object, pushes that bloc's lines and reply choices, and hands them over. GetReply turns the
 * chosen reply index into a call to Jump or End. Jump switches bloc and renders it at once. End
 * hides the dialog and stores the bloc where the next talk starts.
 */
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
[AddComponentMenu("Scripts/- Dialogues/enfantIleVolante")]
public class enfantIleVolante : MonoBehaviour
{
	/// <summary>
	/// Fetched from the player object by GetPlayer, not in Start.
	/// </summary>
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
	/// <summary>
	/// Assigned only in the editor; Update treats null as the sign that Start must run again.
	/// </summary>
	private Array arrRefresh;					// Tableau servant à savoir si l'intitialisation doit être rejouée ou non
	
	public void Start()
	{	
		scriptNPCDial = GetComponent<NPCDialog>();
		// Gives the NPCDialog on this object a reference back to this component.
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
		// Outside the editor this never fires. Inside it, Start runs again whenever arrRefresh is
		// null, and that run sets arrRefresh again.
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
		// UnityEngine.Object's bool conversion means a destroyed or never-fetched component also
		// triggers the lookup.
		if(!Switches || !Inventaire)
		{
			GetPlayer();
		}

		// The bloc number is owned by NPCDialog; Jump and End change it before the next call here.
		switch(scriptNPCDial.blocDisplayed)
		{

		case 00:
			textLine.Push("Mon papa dis que je pose trop de questions.");
			textLine.Push("Il dit que je manque d'imagination.");

			choices.Push("Je ne parle pas aux enfants, ouste !");
			choices.Push("Quel genre de questions ?");


			textLineEn.Push("");
			textLineEn.Push("");
			scriptNPCDial.GetText(textLine, textLineEn);
			scriptNPCDial.GetChoices(choices, choicesEn);
		break;

		case 01:
			textLine.Push("Ben... Les maisons ont l'air toute petites vues de l'extérieur.");
			textLine.Push("Mais à l'intérieur elles ont l'air carrément plus grandes. Bizarre, hein ?");

			choices.Push("Je...");


			textLineEn.Push("");
			textLineEn.Push("");
			scriptNPCDial.GetText(textLine, textLineEn);
			scriptNPCDial.GetChoices(choices, choicesEn);
		break;

		case 02:
			textLine.Push("Toi aussi t'es capable de mettre pleins d'objets dans tes poches ?");
			textLine.Push("Mon père sait y mettre toute sa garde-robe.");

			choices.Push("Outch... Ma tête... Je m'en vais");


			textLineEn.Push("");
			textLineEn.Push("");
			scriptNPCDial.GetText(textLine, textLineEn);
			scriptNPCDial.GetChoices(choices, choicesEn);
		break;

		case 03:
			textLine.Push("");
			textLine.Push("");


			textLineEn.Push("");
			textLineEn.Push("");
			scriptNPCDial.GetText(textLine, textLineEn);
			scriptNPCDial.GetChoices(choices, choicesEn);
		break;

		case 04:
			textLine.Push("C'est vraiment étrange...");
			textLine.Push("Beaucoups de gens n'ont pas de toilettes chez eux, ou de salle de bain, ou de cuisine...");

			choices.Push("Tuez-moi...");


			textLineEn.Push("");
			textLineEn.Push("");
			scriptNPCDial.GetText(textLine, textLineEn);
			scriptNPCDial.GetChoices(choices, choicesEn);
		break;

		case 05:
			textLine.Push("Une fois mon père a tenté de me lancer en dehors de l'île...");
			textLine.Push("Je sais pas trop pourquoi.");

			choices.Push("J'ai ma petite idée...");


			textLineEn.Push("");
			textLineEn.Push("");
			scriptNPCDial.GetText(textLine, textLineEn);
			scriptNPCDial.GetChoices(choices, choicesEn);
		break;

		}

		// Swaps in new arrays rather than emptying them, so the instances already handed to
		// NPCDialog are left as they were.
		ClearArrays();
	}

	/// <summary>
	/// Example: in bloc 0, choice 1 jumps to bloc 1, whose only choice leads to bloc 2, and that
	/// one ends on bloc 4. Later, the reply in bloc 4 ends on bloc 5 and the reply in bloc 5 ends
	/// on bloc 4, so further talks alternate between the two.
	/// </summary>
	public void GetReply(int choixFait)
	{
		switch(scriptNPCDial.blocDisplayed)
		{
		case 00:
			ClearArrays();
			if (choixFait == 0)
			{
				End(00);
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
				Jump(2);
			}
		break;

		case 02:
			ClearArrays();
			if (choixFait == 0)
			{
				End(4);
			}
		break;

		case 03:
			ClearArrays();
		break;

		case 04:
			ClearArrays();
			if (choixFait == 0)
			{
				End(5);
			}
		break;

		case 05:
			ClearArrays();
			if (choixFait == 0)
			{
				End(4);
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
		// Setting the bloc before GetText is what makes GetText render the new bloc within the
		// same open dialog.
		scriptNPCDial.blocDisplayed = nextHop;
		GetText();
	}

	public void End(int nextHop)
	{
		// Renders nothing; the stored bloc is shown only by a later GetText call.
		scriptNPCDial.Display(false);
		scriptNPCDial.blocDisplayed = nextHop;
		ClearArrays();
	}
	
	public void Main()
	{	
	}

}
