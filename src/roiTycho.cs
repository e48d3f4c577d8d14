using UnityEngine;
using UnityScript.Lang;

/// <summary>
/// Same structure as pretreTychoV2, but it never calls GetPlayer. The Switches and Inventaire
/// fields stay unset here.
/// </summary>
[System.Serializable]
public class roiTycho : MonoBehaviour {

	// Var dont on a join.
	private Switches Switches;
	private NPCDialog scriptNPCDial;
	private NPC scriptNPC;
	private Stats sStats;
	private Inventory Inventaire;

	// Var dont on ne join pas.
	private Array textLine = new Array();
	private Array textLineEn = new Array();
	private int choixFait;
	public int numberOfChoicesMax = 4;
	private Array choices = new Array();
	private Array choicesEn = new Array();

	// Sets up la connexion avec NPCDialog.cs
	public virtual void Start(){
		// This must run before any GetText or GetReply call, because both read
		// scriptNPCDial.blocDisplayed.
		scriptNPCDial = GetComponent<NPCDialog>();
		scriptNPCDial.sDialogue = this;
		scriptNPC = GetComponent<NPC>();
		sStats = GetComponent<Stats>();

		// EDITOR //
		// Recrée les arrays pour péter refresh.
		if(Application.isEditor){ arrRefresh = new Array(); }
	}


	// EDITOR //
	// Recrée les arrays pour péter refresh.
	private Array arrRefresh;
	/// <summary>
	/// Re-runs Start after an editor script reload resets the unserialized arrRefresh to null.
	/// </summary>
	public virtual void Update(){
		if(Application.isEditor && arrRefresh == null){  Start();  }
	}


	// Voici la fonction principale. C'est ici que sont écrits les texte et les choix pour le perso
	public virtual void GetText(){

		switch(scriptNPCDial.blocDisplayed){

			case 0:

				// Texte du joueur (VO et VE)
				textLine.Push("Voilà donc l'homme dont tout le monde parle !");
				textLine.Push("On m'a dit que vous étiez tombé des étoiles.");
				// Each choice is index 0 or 1 for GetReply. Both lead to bloc 1.
				choices.Push("Oui, mon vaisseau s'est écrasé et j~"); choicesEn.Push("Ok, follow me !");
				choices.Push("Hein, mais non, pas du tout, je...");  choicesEn.Push("Wait for me here");
				textLineEn.Push("It's a nightmare !");
				textLineEn.Push("Get me out of here !");

				// Lines and choices are handed over together. Pushing order does not matter, as
				// long as each array is complete at this point.
				scriptNPCDial.GetText(textLine, textLineEn);
				scriptNPCDial.GetChoices(choices, choicesEn);
				break;

			case 1:
				textLine.Push("Chut !");
				textLine.Push("Votre histoire ne m'intéresse pas.");
				textLine.Push("Si je vous ait fait libéré c'est uniquement parce que la tete me l'a demandé.");
				choices.Push("La tete ?");
				textLineEn.Push("It's a nightmare !");
				textLineEn.Push("Get me out of here !");
				choicesEn.Push("Ok, follow me !");
				choicesEn.Push("Wait for me here");
				scriptNPCDial.GetText(textLine, textLineEn);
				scriptNPCDial.GetChoices(choices, choicesEn);
				break;

		}

		ClearArrays();

	}

	public virtual void GetReply(int choixFait){

		switch(scriptNPCDial.blocDisplayed){

		case 0:

			ClearArrays();
			// Vide les arrays après avoir choisi la bonne réplique // OBLIGATOIRE POUR NOUVELLES FONCTIONS
			if(choixFait == 0){	Jump(1); }
			if(choixFait == 1){ Jump(1);  }

			break;

		case 1:
			// Vide les arrays après avoir choisi la bonne réplique // OBLIGATOIRE POUR NOUVELLES FONCTIONS
			ClearArrays();

			// Both picks close the window and reset the start point to bloc 0, so the whole
			// exchange replays next time.
			if(choixFait == 0){ End(0); }
			if(choixFait == 1){ End(0); }

			break;
		}
	}

	// Vide les arrays
	public virtual void ClearArrays(){
		choices = new Array();
		choicesEn = new Array();
		textLine = new Array();
		textLineEn = new Array();
	}

	public virtual void Jump(int nextHop){
		// This looks up the same NPCDialog that Start cached, just fetched again on every call.
		transform.GetComponent<NPCDialog>().blocDisplayed = nextHop;
		GetText();
	}

	// Ferme et définit un nouveau bloc de texte
	public virtual void End(int nextHop){
		scriptNPCDial.Display(false);
		scriptNPCDial.blocDisplayed = nextHop;
		ClearArrays();
	}

	public virtual void Main(){
	}
}
