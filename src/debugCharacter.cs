/*
 * Runs a test conversation that hands out one of three quests at random, using the same NPCDialog
 * bloc mechanism as the scripted dialogues. GetText builds the current bloc and GetReply picks the
 * next one. Bloc 0 offers a quest, and reply 0 jumps to a random bloc from 1 to 3. That bloc's
 * reply adds the matching quest and ends back at 0, so every conversation restarts at the menu.
 */
using System;

[Serializable]
[UnityEngine.AddComponentMenu("Scripts/- Dialogues/debugCharacter")]
public class debugCharacter : UnityEngine.MonoBehaviour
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

    /// <summary>
    /// Assigned only in the editor; Update reruns Start while it is null there.
    /// </summary>
    private UnityScript.Lang.Array arrRefresh;

    public virtual void Start()
    {
        // An NPCDialog must sit on the same GameObject, since the cast result is used right away.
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
        // In the editor only, reruns Start while arrRefresh is null.
        if (UnityEngine.Application.isEditor && null == arrRefresh)
        {
            Start();
        }
    }

    public virtual void GetPlayer()
    {
        // Throws on the next line if no object carries the Player tag.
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
        // Each bloc pushes two lines, two empty textLineEn entries and one choice.
        switch (scriptNPCDial.blocDisplayed)
        {
            case 0:

                textLine.Push("=DEBUG CHARACTER=");
                textLine.Push("What do you want to do?");
                 
                choices.Push("Give me a quest");

                textLineEn.Push("");
                textLineEn.Push("");
                scriptNPCDial.GetText(textLine, textLineEn);
                scriptNPCDial.GetChoices(choices, choicesEn);
                break;
            case 1:
                
                textLine.Push("=QUEST 1=");
                textLine.Push("Here you go !");
                 
                choices.Push("Yay!");

                textLineEn.Push("");
                textLineEn.Push("");
                scriptNPCDial.GetText(textLine, textLineEn);
                scriptNPCDial.GetChoices(choices, choicesEn);
                
                break;
           case 2:
                
                textLine.Push("=QUEST 2=");
                textLine.Push("Here you go !");
                 
                choices.Push("Yay");

                textLineEn.Push("");
                textLineEn.Push("");
                scriptNPCDial.GetText(textLine, textLineEn);
                scriptNPCDial.GetChoices(choices, choicesEn);
                
                break;
           case 3:
                
                textLine.Push("=QUEST 3=");
                textLine.Push("Here you go !");
                 
                choices.Push("Yay");

                textLineEn.Push("");
                textLineEn.Push("");
                scriptNPCDial.GetText(textLine, textLineEn);
                scriptNPCDial.GetChoices(choices, choicesEn);
                
                break;
        }

        // Swaps in new arrays, so those just handed to NPCDialog keep their contents.
        ClearArrays();
    }

    public virtual void GetReply(int choixFait)
    {
        switch (scriptNPCDial.blocDisplayed)
        {
            // The int overload of Random.Range excludes the upper bound, so Range(1,4) yields 1, 2
            // or 3, each a quest bloc. Jump then draws it at once.
            case 0:
                ClearArrays();
                //reply 0
                if (choixFait == 0) Jump(UnityEngine.Random.Range(1,4));
                break;
            // Each quest bloc's reply adds the quest named after it (bloc 2 adds [Quest]quest2),
            // then End(0) hides the dialog and resets to the menu. A repeat request calls Quest
            // Add again with the same name.
            case 1:
                ClearArrays();
                //reply 0
                if (choixFait == 0){
                    Switches.Quest("Add","[Quest]quest1");
                    End(0);
                }
                break;
            case 2:
                ClearArrays();
                //reply 0
                if (choixFait == 0){
                    Switches.Quest("Add","[Quest]quest2");
                    End(0);
                }
                break;
            case 3:
                ClearArrays();
                //reply 0
                if (choixFait == 0){
                    Switches.Quest("Add","[Quest]quest3");
                    End(0);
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
    /// Leaves Display untouched, so the open dialog switches straight to the new bloc.
    /// </summary>
    public virtual void Jump(int nextHop)
    {
        scriptNPCDial.blocDisplayed = nextHop;
        GetText();
    }

    /// <summary>
    /// Hides the dialog and stores nextHop for the next GetText; the buffers are cleared since no
    /// GetText follows.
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
