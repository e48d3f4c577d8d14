/*
 * Runs the pirate captain's opening conversation as a numbered chain of blocs stored in
 * NPCDialog.blocDisplayed. GetText builds the current bloc's lines and choices and sends them to
 * NPCDialog. GetReply turns the picked index into Jump, which advances and redraws at once, or
 * End, which hides the dialog and sets where the next talk resumes. Some replies also write player
 * state: switches, quest entries and a spawned item. Traced path: blocs 0 to 5, parked at 6, the
 * rats check through 8 to 12, then 14 to 20, ending parked at 21.
 */
using System;

[Serializable]
[UnityEngine.AddComponentMenu("Scripts/- Dialogues/capitainePirateDebut")]
public class capitainePirateDebut : UnityEngine.MonoBehaviour
{
    private Switches Switches;
    private NPCDialog scriptNPCDial;
    private NPC scriptNPC;
    /// <summary>
    /// Unlike the other dialogue scripts, sStats here is the player's and is filled by GetPlayer,
    /// because bloc 0 reads profileName from it.
    /// </summary>
    private Stats sStats;
    private Inventory Inventaire;
    private UnityScript.Lang.Array textLine = new UnityScript.Lang.Array();
    private UnityScript.Lang.Array textLineEn = new UnityScript.Lang.Array();
    private int choixFait;
    public int numberOfChoicesMax = 4;
    private UnityScript.Lang.Array choices = new UnityScript.Lang.Array();
    private UnityScript.Lang.Array choicesEn = new UnityScript.Lang.Array();
    /// <summary>
    /// Assigned only in the editor; Update reruns Start while it is null there.
    /// </summary>
    private UnityScript.Lang.Array arrRefresh;
    public virtual void Start()
    {
        // The cast result is used right away, so an NPCDialog must sit on this GameObject.
        scriptNPCDial = (NPCDialog)GetComponent(typeof(NPCDialog));
        scriptNPCDial.sDialogue = this;
        scriptNPC = (NPC)GetComponent(typeof(NPC));
        if (UnityEngine.Application.isEditor)
        {
            arrRefresh = new UnityScript.Lang.Array();
        }
    }
    public virtual void Update()
    {
        // Outside the editor this never fires. In the editor, Start reruns only while arrRefresh
        // is null, and Start sets it again.
        if (UnityEngine.Application.isEditor && null == arrRefresh)
        {
            Start();
        }
    }
    public virtual void GetPlayer()
    {
        // If no object carries the Player tag, GameObj is null and the following lookups throw.
        UnityEngine.GameObject GameObj = UnityEngine.GameObject.FindGameObjectWithTag("Player");
        this.Switches = (Switches)GameObj.GetComponent("Switches");
        Inventaire = (Inventory)GameObj.GetComponent(typeof(Inventory));
        // Stats is taken from the player so bloc 0 can greet the player by profileName.
        sStats = (Stats)GameObj.GetComponent(typeof(Stats));
    }
    public virtual void GetText()
    {
        // A missing Stats alone also triggers the lookup, which bloc 0 relies on before reading
        // sStats.
        if (!this.Switches || !Inventaire || !sStats)
        {
            GetPlayer();
        }
        // Every bloc pushes two lines with two empty textLineEn entries. It pushes one choice,
        // except bloc 6, which always pushes two.
        switch (scriptNPCDial.blocDisplayed)
        {
            case 0:

				// If profileName is null, string concatenation treats it as empty, so the line
				// still builds.
				textLine.Push("Ah, te voilà enfin " + sStats.profileName + ".");

				textLine.Push("T'étais encore occupé à picoler dans la cale ?!");
				choices.Push("Nan, nan, je vous jure cap'tain !");
				textLineEn.Push("");
				textLineEn.Push("");
				scriptNPCDial.GetText(textLine, textLineEn);
				scriptNPCDial.GetChoices(choices, choicesEn);
				break;
			case 1:
				
				textLine.Push("Okay c'est bon, j'ai compris...");

				textLine.Push("Tu dormais encore en fait... On a du mal à se remettre de la bringue d'hier ?");
				choices.Push("Pfff... On ne peut vraiment rien vous cacher...");
				textLineEn.Push("");
				textLineEn.Push("");
				scriptNPCDial.GetText(textLine, textLineEn);
				scriptNPCDial.GetChoices(choices, choicesEn);
				break;
			case 2:
				
				textLine.Push("Bref !");

				textLine.Push("J'ai une mission à te confier !");
				choices.Push("Laissez-moi deviner ? Je dois rejoindre l'île à babord ?");
				textLineEn.Push("");
				textLineEn.Push("");
				scriptNPCDial.GetText(textLine, textLineEn);
				scriptNPCDial.GetChoices(choices, choicesEn);
				break;
			case 3:
				
				textLine.Push("Ah non, pas du tout...");

				textLine.Push("En fait on a un petit problème de rongeurs dans la cale inférieure...");
				choices.Push("Des rats... Sérieusement ? Vous m'envoyez tuer des rats ?!");
				textLineEn.Push("");
				textLineEn.Push("");
				scriptNPCDial.GetText(textLine, textLineEn);
				scriptNPCDial.GetChoices(choices, choicesEn);
				break;
			case 4:
				
				textLine.Push("Il faut bien que quelqu'un le fasse.");

				textLine.Push("J'ai envoyé Le-Sans-Nom régler le problème...");
				choices.Push("...");
				textLineEn.Push("");
				textLineEn.Push("");
				scriptNPCDial.GetText(textLine, textLineEn);
				scriptNPCDial.GetChoices(choices, choicesEn);
				break;
			case 5:
				
				textLine.Push("...mais je parie que ce pleutre se contente de garder l'entrée.");

				textLine.Push("Il me faut un vrai aventurier pour cette mission ! Allez, zou !");
				choices.Push("Bon, d'accord...");
				textLineEn.Push("");
				textLineEn.Push("");
				scriptNPCDial.GetText(textLine, textLineEn);
				scriptNPCDial.GetChoices(choices, choicesEn);
				break;
			case 6:
				
				textLine.Push("Alors ?");

				textLine.Push("Les rats sont morts ?");
				choices.Push("J'y travaille");
				
				// Choice 1 gets real text only once both switches ratDebutKilled_0 and
				// ratDebutKilled_1 exist; otherwise a single-space placeholder holds index 1.
				if(Switches.HasSwitch("ratDebutKilled_0") && Switches.HasSwitch("ratDebutKilled_1")){
					choices.Push("Oui... Mais Le-Sans-Nom aussi");
				}
				else{
					choices.Push(" ");
				}
				textLineEn.Push("");
				textLineEn.Push("");
				scriptNPCDial.GetText(textLine, textLineEn);
				scriptNPCDial.GetChoices(choices, choicesEn);
				break;
			case 7:
				
				textLine.Push("Bon bah au boulot alors !");

				textLine.Push("Je ne veux pas de fénéants sur mon bateau !");
				choices.Push("Ben c'est raté alors...");
				textLineEn.Push("");
				textLineEn.Push("");
				scriptNPCDial.GetText(textLine, textLineEn);
				scriptNPCDial.GetChoices(choices, choicesEn);
				break;
			case 8:
				
				textLine.Push("Ah mince...");

				textLine.Push("J'imagine que c'est ce qui arrive quand on est un PNJ sans nom...");
				choices.Push("Heu... ?");
				textLineEn.Push("");
				textLineEn.Push("");
				scriptNPCDial.GetText(textLine, textLineEn);
				scriptNPCDial.GetChoices(choices, choicesEn);
				break;
			case 9:
				
				textLine.Push("Ben en tout cas bravo mon gars !");

				textLine.Push("*Il regarde dans le vide, vraisembablement la conversation est terminée pour lui*");
				choices.Push("Mais... Je gagne pas de récompense ?");
				textLineEn.Push("");
				textLineEn.Push("");
				scriptNPCDial.GetText(textLine, textLineEn);
				scriptNPCDial.GetChoices(choices, choicesEn);
				break;
			case 10:
				
				textLine.Push("AH AH AH AH !");

				textLine.Push("Ces pirates !");
				choices.Push("Pfff...");
				textLineEn.Push("");
				textLineEn.Push("");
				scriptNPCDial.GetText(textLine, textLineEn);
				scriptNPCDial.GetChoices(choices, choicesEn);
				break;
			case 11:
				
				textLine.Push("Bon, j'ai p'tet quelque chose pour toi...");

				textLine.Push("Tu fais pas partie de la liste des pirates devant faire escale...");
				choices.Push("...");
				textLineEn.Push("");
				textLineEn.Push("");
				scriptNPCDial.GetText(textLine, textLineEn);
				scriptNPCDial.GetChoices(choices, choicesEn);
				break;
			case 12:
				
				textLine.Push("Mais la place du Sans-Nom vient de se libérer donc pourquoi pas.");

				textLine.Push("Va parler à Barde, dans la chaloupe à babord du navire. Il t'emmenera sur l'île.");
				choices.Push("Yay !");
				textLineEn.Push("");
				textLineEn.Push("");
				scriptNPCDial.GetText(textLine, textLineEn);
				scriptNPCDial.GetChoices(choices, choicesEn);
				break;
			case 13:
				
				textLine.Push("Bah t'es encore là ?");

				textLine.Push("Allez ouste. Va parler à Barde, il t'emmenera sur l'île. Profites-en bien !");
				choices.Push("D'accord");
				textLineEn.Push("");
				textLineEn.Push("");
				scriptNPCDial.GetText(textLine, textLineEn);
				scriptNPCDial.GetChoices(choices, choicesEn);
				break;
			case 14:
				
				textLine.Push("Mais y'a juste un détail.");

				textLine.Push("Y'a un truc qui faudrait qu'tu fasses...");
				choices.Push("D'autres rats à tuer ?");
				textLineEn.Push("");
				textLineEn.Push("");
				scriptNPCDial.GetText(textLine, textLineEn);
				scriptNPCDial.GetChoices(choices, choicesEn);
				break;
			case 15:
				
				textLine.Push("Nan, nan, c'est autre chose.");

				textLine.Push("Faudrait que tu t'occupes d'une livraison pour moi.");
				choices.Push("Y'a pas la poste sur cette île ?");
				textLineEn.Push("");
				textLineEn.Push("");
				scriptNPCDial.GetText(textLine, textLineEn);
				scriptNPCDial.GetChoices(choices, choicesEn);
				break;
			case 16:
				
				textLine.Push("Hé hé, non, pas vraiment.");

				textLine.Push("De toute façon c'est un objet trop précieux.");
				choices.Push("Ok, je dois le donner à qui ?");
				textLineEn.Push("");
				textLineEn.Push("");
				scriptNPCDial.GetText(textLine, textLineEn);
				scriptNPCDial.GetChoices(choices, choicesEn);
				break;
			case 17:
				
				textLine.Push("Donner ?!");

				textLine.Push("Tu ne donnes rien du tout !");
				choices.Push("Vous m'embrouilllez là...");
				textLineEn.Push("");
				textLineEn.Push("");
				scriptNPCDial.GetText(textLine, textLineEn);
				scriptNPCDial.GetChoices(choices, choicesEn);
				break;
			case 18:
				
				textLine.Push("L'objet est une espèce d'orbe étrange, c'est un objet magique je crois.");

				textLine.Push("Ce gars, à la taverne, il devrait pouvoir l'identifier.");
				choices.Push("D'accord");
				textLineEn.Push("");
				textLineEn.Push("");
				scriptNPCDial.GetText(textLine, textLineEn);
				scriptNPCDial.GetChoices(choices, choicesEn);
				break;
			case 19:
				
				textLine.Push("Donc, en résumé :");

				textLine.Push("Tu te rend à la taverne, tu cherches le gars sans trop attirer l'attention...");
				choices.Push("Je lui montre l'objet, puis je reviens ?");
				textLineEn.Push("");
				textLineEn.Push("");
				scriptNPCDial.GetText(textLine, textLineEn);
				scriptNPCDial.GetChoices(choices, choicesEn);
				break;
			case 20:
				
				textLine.Push("Voilà ! Tiens, voilà la clé de ma cabine, l'orbe est près de mon lit.");

				textLine.Push("Y'a aussi une bourse sur la table, prend là pour payer le mage.");
				choices.Push("Ok, ça n'a pas l'air louche du tout...");
				textLineEn.Push("");
				textLineEn.Push("");
				scriptNPCDial.GetText(textLine, textLineEn);
				scriptNPCDial.GetChoices(choices, choicesEn);
				break;
			case 21:
				
				textLine.Push("*Il vous regarde sans rien dire*");

				textLine.Push("...");
				choices.Push("[Le laisser]");
				textLineEn.Push("");
				textLineEn.Push("");
				scriptNPCDial.GetText(textLine, textLineEn);
				scriptNPCDial.GetChoices(choices, choicesEn);
				break;
        }

        // Swaps in new arrays, so those just handed to NPCDialog are not altered by the next bloc.
        ClearArrays();
    }
    /// <summary>
    /// choixFait is the index of the picked choice in push order. An index with no branch in the
    /// current bloc only clears the buffers.
    /// </summary>
    public virtual void GetReply(int choixFait)
    {
        switch (scriptNPCDial.blocDisplayed)
        {
            case 0:
                ClearArrays();
                //Replie 0
                if (choixFait == 0) Jump(1);
                break;
            case 1:
                ClearArrays();
                //Replie 0
                if (choixFait == 0) Jump(2);
                break;
            case 2:
                ClearArrays();
                //Replie 0
                if (choixFait == 0) Jump(3);
                break;
  case 3:
				ClearArrays();
				//Replie 0
				if (choixFait == 0) Jump(4);
				break;
			case 4:
				ClearArrays();
				//Replie 0
				if (choixFait == 0) Jump(5);

				break;
			// Choice 0 records the switch SansNomMort and adds the quest [Quest]RatsDansLaCale,
			// then ends at 6. Both are written as the intro chain finishes, before any rat is
			// killed, and the next talk opens on the progress check.
			case 5:
				ClearArrays();
				//Replie 0
				if (choixFait == 0) {
					Switches.AddSwitch("SansNomMort");
					Switches.Quest("Add","[Quest]RatsDansLaCale");
					End(6);
				}
				break;
			// Choice 0 goes to 7, whose reply ends back at 6. Choice 1 rechecks both rat switches:
			// it advances to 8 when both are set and otherwise redraws bloc 6. For example, with
			// only ratDebutKilled_0 set, the blank option just redraws.
			case 6:
				ClearArrays();
				//Replie 0
				if (choixFait == 0) Jump(7);
				//Choice 1
				if (choixFait == 1 && Switches.HasSwitch("ratDebutKilled_0") && Switches.HasSwitch("ratDebutKilled_1")) Jump(8);
				else if(choixFait == 1)
					if(!Switches.HasSwitch("ratDebutKilled_0") || !Switches.HasSwitch("ratDebutKilled_1"))
						Jump(6);
				break;
			case 7:
				ClearArrays();
				//Replie 0
				if (choixFait == 0) End(6);
				break;
			case 8:
				ClearArrays();
				//Replie 0
				if (choixFait == 0) Jump(9);
				break;
			// Marks [Quest]RatsDansLaCale as succeeded before continuing. In this script the quest
			// moves past Add only here.
			case 9:
				ClearArrays();
				//Replie 0
				if (choixFait == 0) {
					Switches.Quest("Succeed","[Quest]RatsDansLaCale");
					Jump(10);
				}
				break;
			case 10:
				ClearArrays();
				//Replie 0
				if (choixFait == 0) Jump(11);
				break;
			case 11:
				ClearArrays();
				//Replie 0
				if (choixFait == 0) Jump(12);
				break;
			// Sets canGoToKoast and jumps straight to 14, so this chain skips bloc 13. When shown,
			// bloc 13 only ends at itself.
			case 12:
				ClearArrays();
				//Replie 0
				if (choixFait == 0){
					Switches.AddSwitch("canGoToKoast");
					Jump(14);
				}
				break;
			case 13:
				ClearArrays();
				//Replie 0
				if (choixFait == 0) End(13);
				break;
			case 14:
				ClearArrays();
				//Replie 0
				if (choixFait == 0) Jump(15);
				break;
			case 15:
				ClearArrays();
				//Replie 0
				if (choixFait == 0) Jump(16);
				break;
			case 16:
				ClearArrays();
				//Replie 0
				if (choixFait == 0) Jump(17);
				break;
			case 17:
				ClearArrays();
				//Replie 0
				if (choixFait == 0) Jump(18);
				break;
			case 18:
				ClearArrays();
				//Replie 0
				if (choixFait == 0) Jump(19);
				break;
			case 19:
				ClearArrays();
				//Replie 0
				if (choixFait == 0) Jump(20);
				break;
			// Adds the quest [Quest]ColisCapitaine and calls CreateChoice(0) on the
			// InstantiateItem component of this GameObject, which must exist or the call throws.
			// The conversation then parks at 21.
			case 20:
				ClearArrays();
				//Replie 0
				if (choixFait == 0) {
					Switches.Quest("Add", "[Quest]ColisCapitaine");
                    ((InstantiateItem)GetComponent(typeof(InstantiateItem))).CreateChoice(0);
					End(21);
				}
				break;
			// Terminal bloc: its single choice ends at 21 again, so every later talk shows the
			// same silent bloc.
			case 21:
				ClearArrays();
				//Replie 0
				if (choixFait == 0) End(21);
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
    /// Leaves Display untouched; the open dialog switches straight to bloc nextHop.
    /// </summary>
    public virtual void Jump(int nextHop)
    {
        scriptNPCDial.blocDisplayed = nextHop;
        GetText();
    }
    /// <summary>
    /// Hides the dialog and stores nextHop as the bloc the next GetText will build. The buffers are
    /// cleared since no GetText follows.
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
