/*
 * Runs a branching NPC conversation whose current bloc index is stored in the sibling NPCDialog
 * component (blocDisplayed). GetText builds that bloc's lines and choices and hands them to
 * NPCDialog. GetReply turns the picked index into either Jump, which sets the next bloc and calls
 * GetText again, or End, which hides the dialog and stores the bloc the next conversation opens
 * on. The player's Switches and Inventory are fetched lazily on the first GetText. Start must run
 * first, because GetText, GetReply, Jump and End all use the NPCDialog reference it stores.
 */
using System;

[Serializable]
[UnityEngine.AddComponentMenu("Scripts/- Dialogues/capitaineBateauDebut")]
public class capitaineBateauDebut : UnityEngine.MonoBehaviour
{
    /// <summary>
    /// Switches and Inventaire belong to the player object, not this NPC, and stay null until
    /// GetText calls GetPlayer.
    /// </summary>
    private Switches Switches;
    private NPCDialog scriptNPCDial;
    private NPC scriptNPC;
    private Stats sStats;
    private Inventory Inventaire;
    /// <summary>
    /// Buffers for one bloc: textLine takes the spoken lines, textLineEn one empty string per line,
    /// and choices the answers, whose push order defines the index GetReply receives.
    /// </summary>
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
        // The cast result is used right away, so an NPCDialog must sit on the same GameObject or
        // this line throws.
        scriptNPCDial = (NPCDialog)GetComponent(typeof(NPCDialog));
        scriptNPCDial.sDialogue = this;
        scriptNPC = (NPC)GetComponent(typeof(NPC));
        sStats = (Stats)GetComponent(typeof(Stats));
        if (UnityEngine.Application.isEditor)
        {
            arrRefresh = new UnityScript.Lang.Array();
        }
    }
    public virtual void Update()
    {
        // Outside the editor isEditor is false, so Start never reruns here. In the editor it
        // reruns only while arrRefresh is null, and Start sets it again.
        if (UnityEngine.Application.isEditor && null == arrRefresh)
        {
            Start();
        }
    }
    public virtual void GetPlayer()
    {
        // Looks up the object tagged Player; if none exists GameObj is null and the next line
        // throws.
        UnityEngine.GameObject GameObj = UnityEngine.GameObject.FindGameObjectWithTag("Player");
        this.Switches = (Switches)GameObj.GetComponent("Switches");
        Inventaire = (Inventory)GameObj.GetComponent(typeof(Inventory));
    }
    public virtual void GetText()
    {
        // Unity objects test false when null or destroyed, so the player lookup repeats whenever
        // either reference is missing.
        if (!this.Switches || !Inventaire)
        {
            GetPlayer();
        }
        // Each bloc pushes two lines and one or two choices. A bloc number with no case sends
        // nothing to NPCDialog.
        switch (scriptNPCDial.blocDisplayed)
        {
            case 0:

                textLine.Push("Salut mon gars !");
                textLine.Push("Qu'est-ce que j'peux faire pour toi ?");
                choices.Push("Vous quittez bientot l'île ?");
                textLineEn.Push("");
                textLineEn.Push("");
                scriptNPCDial.GetText(textLine, textLineEn);
                scriptNPCDial.GetChoices(choices, choicesEn);
                break;
            case 1:

                textLine.Push("Ouep'.");
                textLine.Push("Dès qu'mes fainéants d'gars auront fini d'charger l'navire.");
                choices.Push("Je peux venir avec vous ?");
                textLineEn.Push("");
                textLineEn.Push("");
                scriptNPCDial.GetText(textLine, textLineEn);
                scriptNPCDial.GetChoices(choices, choicesEn);
                break;
            case 2:

                textLine.Push("*Il n'a apparemment pas entendu la question et s'adresse à ses marins*");

                textLine.Push("ALLEZ LES GARS ! BOUGEZ VOUS UN PEU !");
                choices.Push("Je peux venir avec vous ?");
                textLineEn.Push("");
                textLineEn.Push("");
                scriptNPCDial.GetText(textLine, textLineEn);
                scriptNPCDial.GetChoices(choices, choicesEn);
                break;
   case 3:

				textLine.Push("Ben, c'est qu'j'transporte que d'la marchandise moi.");
				textLine.Push("Tu devrais p'tet attendre l'prochain bateau d'transport.");
				choices.Push("D'accord");
				// Real text for the second choice appears only when the item
				// autorisationHautePlume is held (HasItem returns something other than -1) and the
				// switch peutQuitterIleDebut is set. Otherwise a single-space placeholder keeps
				// index 1 occupied.
				if(Inventaire.HasItem("autorisationHautePlume")!=-1 && this.Switches.HasSwitch("peutQuitterIleDebut")){
					choices.Push("La Haute Plume m'a donné ce papier pour vous");
				}
				else{
					choices.Push(" ");
				}
				textLineEn.Push("");
				textLineEn.Push("");
				scriptNPCDial.GetText(textLine, textLineEn);
				scriptNPCDial.GetChoices(choices, choicesEn);
				break;
			case 4:

				textLine.Push("*Il est visiblement énervé*");

				textLine.Push("Grrmbl... Bons à rien d'matelots...");
				choices.Push("Hé");
				textLineEn.Push("");
				textLineEn.Push("");
				scriptNPCDial.GetText(textLine, textLineEn);
				scriptNPCDial.GetChoices(choices, choicesEn);
				break;
			case 5:
				
				textLine.Push("Hé m'gars.");
				textLine.Push("Qu'est-ce que c'est qu'tu veux ?");
				choices.Push("Rien, j'ai changé d'avis");
				choices.Push("J'aimerais partir avec vous");
				textLineEn.Push("");
				textLineEn.Push("");
				scriptNPCDial.GetText(textLine, textLineEn);
				scriptNPCDial.GetChoices(choices, choicesEn);
				break;
			case 6:
				
				textLine.Push("Huh ? Voyons ça...");

				textLine.Push("*Il lit le papier*");
				choices.Push("...");
				textLineEn.Push("");
				textLineEn.Push("");
				scriptNPCDial.GetText(textLine, textLineEn);
				scriptNPCDial.GetChoices(choices, choicesEn);
				break;
			case 7:
				
				textLine.Push("Ah bah d'accord !");
				textLine.Push("Bon ben y semblerait qu'tu fais partie de la marchandise maintenant.");
				choices.Push("Yay !");
				textLineEn.Push("");
				textLineEn.Push("");
				scriptNPCDial.GetText(textLine, textLineEn);
				scriptNPCDial.GetChoices(choices, choicesEn);
				break;
			case 8:
				
				textLine.Push("On part quand tu veux.");

				textLine.Push("Fais moi signe quand t's'ras prêt.");
				choices.Push("D'accord, à plus tard");
				
				choices.Push("Je suis prêt");
				textLineEn.Push("");
				textLineEn.Push("");
				scriptNPCDial.GetText(textLine, textLineEn);
				scriptNPCDial.GetChoices(choices, choicesEn);
				break;
			case 9:
				
				textLine.Push("On r'part quand tu veux.");

				textLine.Push("Appelle moi quand t's'ras prêt.");
				choices.Push("D'accord, à plus tard");
				
				choices.Push("C'est parti alors !");
				textLineEn.Push("");
				textLineEn.Push("");
				scriptNPCDial.GetText(textLine, textLineEn);
				scriptNPCDial.GetChoices(choices, choicesEn);
				break;
        }

        // Replaces the buffers with new arrays instead of emptying them, so arrays already passed
        // to NPCDialog keep their contents while the next bloc builds into fresh ones.
        ClearArrays();
    }
    /// <summary>
    /// choixFait is the index of the picked choice in the order the bloc pushed them. An index with
    /// no branch in the current bloc only clears the buffers and changes no bloc.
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
  // Choice 0 closes the dialog at bloc 4; the next talk opens on the grumbling bloc, which leads
  // to 5 and from there back to 3. Choice 1 rechecks both conditions: with both met it goes to the
  // paper blocs starting at 6. Picking the blank placeholder redraws bloc 3.
  case 3:
				ClearArrays();
				//Replie 0
				if (choixFait == 0) End(4);
                //Choice 1
				if (choixFait == 1 && Inventaire.HasItem("autorisationHautePlume") != -1 && this.Switches.HasSwitch("peutQuitterIleDebut")) 
					Jump(6);
				else if(choixFait == 1)
					if(Inventaire.HasItem("autorisationHautePlume") == -1 || !this.Switches.HasSwitch("peutQuitterIleDebut"))
						Jump(3);
				break;
			case 4:
				ClearArrays();
				//Replie 0
				if (choixFait == 0) Jump(5);

				break;
			case 5:
				ClearArrays();
				//Replie 0
				if (choixFait == 0) End(4);
				//Replie 1
				if (choixFait == 1) Jump(3);
				break;
			case 6:
				ClearArrays();
				//Replie 0
				if (choixFait == 0) Jump(7);
				
				break;
			case 7:
				ClearArrays();
				//Replie 0
				if (choixFait == 0) Jump(8);
				
				break;
			// Choice 1 starts the Open coroutine of the Door component on this same GameObject
			// before closing; without a Door the cast yields null and the call throws. Both
			// choices park the conversation at 8, so it reopens on the same offer.
			case 8:
				ClearArrays();
				//Replie 0
				if (choixFait == 0) End(8);
				//Replie 1
				if (choixFait == 1){
                    StartCoroutine(((Door)GetComponent(typeof(Door))).Open(true));
					End(8);
				}
				break;
			// Works like bloc 8 but parks the conversation at bloc 9.
			case 9:
				ClearArrays();
				//Replie 0
				if (choixFait == 0) End(9);
                //Replie 1
				if (choixFait == 1){
                    StartCoroutine(((Door)GetComponent(typeof(Door))).Open(true));
					End(9);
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
    /// Jump leaves Display untouched, so the open dialog switches straight to the new bloc.
    /// </summary>
    public virtual void Jump(int nextHop)
    {
        scriptNPCDial.blocDisplayed = nextHop;
        GetText();
    }
    /// <summary>
    /// Hides the dialog and stores nextHop as the bloc the next GetText will build. The buffers are
    /// cleared here because no GetText follows.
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
