using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
[AddComponentMenu("Scripts/- Dialogues/test")]
public class test : MonoBehaviour {

	// Var dont on a join.
	private Switches Switches;
	private NPCDialog scriptNPCDial;
	private Emotions sEmotions;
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
	/// <summary>
	/// endOrJump holds one entry per choice, in the same order as choices. It is passed to the
	/// three-argument GetChoices.
	/// </summary>
	private Array endOrJump = new Array();

	// Sets up la connexion avec NPCDialog.cs
	public virtual void Start(){
		scriptNPCDial = GetComponent<NPCDialog>();
		sEmotions = GetComponent<Emotions>();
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
	public virtual void Update(){
		if(Application.isEditor && arrRefresh == null){  Start();  }
	}


	public virtual void SetEmotion(float wait, string nameR, bool setAsDefault, float timeBeforeRevertR){
		// If there is no Emotions component, the emotion is skipped with a console message. The
		// dialogue continues either way.
		if(!sEmotions){ print(name + " n'a pas de script Emotions.js");  return; }
		// This overload runs the Emotions routine as a coroutine on this component, with wait
		// passed as its first argument.
		StartCoroutine(sEmotions.SetEmotion(wait, nameR, setAsDefault, timeBeforeRevertR));
	}
	public virtual void SetEmotion(string nameR, bool setAsDefault, float timeBeforeRevertR){
		if(!sEmotions){ print(name + " n'a pas de script Emotions.js");  return; }
		sEmotions.SetEmotion(nameR, setAsDefault, timeBeforeRevertR);
	}

	// Get the SwitchScript
	public virtual void GetPlayer(){
		GameObject gameOb = GameObject.FindGameObjectWithTag("Player");
		Switches = (Switches)gameOb.GetComponent("Switches");
		Inventaire = gameOb.GetComponent<Inventory>();
	}


	// Voici la fonction principale. C'est ici que sont écrits les texte et les choix pour le perso
	public virtual void GetText(){

		// The player components are looked up lazily, on the first GetText call.
		if(!Switches || !Inventaire){ GetPlayer(); }

		switch(scriptNPCDial.blocDisplayed){

		case 0:

			// Four entries, one for each of the four choices below. The counts must match, or the
			// later choices have no entry.
			endOrJump.Push(false);
			endOrJump.Push(false);
			endOrJump.Push(false);
			endOrJump.Push(false);

			textLine.Push("Salut !");
			textLine.Push("...");
			choices.Push("Ton chien est mort");
			// The blank entries hold indices 1 and 2, so "J'ai tué le dragon !" stays at index 3
			// for GetReply.
			choices.Push(" ");
			choices.Push(" ");
			choices.Push("J'ai tué le dragon !");
			textLineEn.Push("Hey!");
			textLineEn.Push("...");
			choicesEn.Push("Your dog died");
			choicesEn.Push(" ");
			choicesEn.Push(" ");
			choicesEn.Push("I slayed the dragon!");
			scriptNPCDial.GetText(textLine, textLineEn);
			// These blocs use the overload that also receives endOrJump.
			scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);
			break;

		case 1:

			endOrJump.Push(true);

			textLine.Push("Pas censé être là !");
			textLine.Push("...");
			choices.Push("...");
			textLineEn.Push("Not supposed to get here!");
			textLineEn.Push("...");
			choicesEn.Push("...");
			scriptNPCDial.GetText(textLine, textLineEn);
			scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);
			break;

		case 2:

			endOrJump.Push(true);

			textLine.Push("Super, il ne nous embetera plus !");
			textLine.Push("...");
			choices.Push("...");
			textLineEn.Push("Super, il ne nous embetera plus ! EN");
			textLineEn.Push("...");
			choicesEn.Push("...");
			scriptNPCDial.GetText(textLine, textLineEn);
			scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);
			break;

		case 3:

			endOrJump.Push(true);

			textLine.Push("Oh non !");
			textLine.Push("...");
			choices.Push("...");
			textLineEn.Push("Oh noes!");
			textLineEn.Push("...");
			choicesEn.Push("...");
			scriptNPCDial.GetText(textLine, textLineEn);
			scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);
			break;

		}
		// The fields get fresh arrays. The ones passed above remain with NPCDialog.
		ClearArrays();
	}

	public virtual void GetReply(int choixFait){

		switch(scriptNPCDial.blocDisplayed){

		case 0:
			// Vide les arrays après avoir choisi la bonne réplique
			ClearArrays();

			// The emotion is set before Jump, so it is already applied when bloc 3 is displayed.
			// The last argument is the time before it reverts, here 5.
			if(choixFait == 0){ SetEmotion("sad", false, 5); Jump(3);  }
			// Picking one of the blank slots redisplays bloc 0.
			if(choixFait == 1){ Jump(0); }
			if(choixFait == 2){ Jump(0); }
			// Same as above: happy is set with a revert time of 3, then the dialogue moves to bloc
			// 2.
			if(choixFait == 3){ SetEmotion("happy", false, 3);  Jump(2);  }

			break;

		case 1:
			// Vide les arrays après avoir choisi la bonne réplique
			ClearArrays();

			// Every follow-up bloc closes the window and resets the start to bloc 0.
			if(choixFait == 0){ End(0); }

			break;

		case 2:
			// Vide les arrays après avoir choisi la bonne réplique
			ClearArrays();

			if(choixFait == 0){ End(0); }

			break;

		case 3:
			// Vide les arrays après avoir choisi la bonne réplique
			ClearArrays();

			if(choixFait == 0){ End(0); }

			break;
		}

	}

	// Vide les arrays
	public virtual void ClearArrays(){
		choices = new Array();
		choicesEn = new Array();
		// endOrJump is reset along with the other arrays so its count keeps matching the next
		// bloc's choices.
		endOrJump = new Array();
		textLine = new Array();
		textLineEn = new Array();
	}

	public virtual void Jump(int nextHop){
		scriptNPCDial.blocDisplayed = nextHop;
		GetText();
	}

	// Ferme et définit un nouveau bloc de texte
	public virtual void End(int nextHop){
		// Closes the window, then stores the bloc where the next conversation will open.
		scriptNPCDial.Display(false);
		scriptNPCDial.blocDisplayed = nextHop;
		ClearArrays();
	}

	public virtual void Main(){
	}
}
