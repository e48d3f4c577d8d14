/*
 * Runs a one-block dialogue at a temple door. Start links this component to the sibling NPCDialog
 * as its sDialogue and caches the sibling components. For block 0, GetText fills French and
 * English text and choice lists and passes them to NPCDialog. GetReply then takes the picked index
 * and closes the dialogue back at block 0; the second choice first calls Use(false) on a sibling
 * Trigger. The player's Switches and Inventory are looked up by tag when either is missing, and
 * the lists are emptied after each use.
 */
using System;
using Boo.Lang.Runtime;
using UnityScript.Lang;
using Array = UnityScript.Lang.Array;

[Serializable]
[UnityEngine.AddComponentMenu("Scripts/- Dialogues/Sorcerer_porteTempleFin")]
public class Sorcerer_porteTempleFin : UnityEngine.MonoBehaviour
{
    private Switches Switches;

    private NPCDialog scriptNPCDial;

    private Emotions sEmotions;

    private NPC scriptNPC;

    private Stats sStats;

    private Inventory Inventaire;

    private Array textLine = new Array();

    private Array textLineEn = new Array();

    private int choixFait;

    public int numberOfChoicesMax = 4;

    private Array choices = new Array();

    private Array choicesEn = new Array();

    private Array endOrJump = new Array();

    private Array arrRefresh;

    public virtual void Start()
    {
        scriptNPCDial = (NPCDialog)GetComponent(typeof(NPCDialog));
        sEmotions = (Emotions)GetComponent(typeof(Emotions));
        scriptNPCDial.sDialogue = this;
        scriptNPC = (NPC)GetComponent(typeof(NPC));
        sStats = (Stats)GetComponent(typeof(Stats));
        // arrRefresh is only set here in the editor, and Update calls Start again whenever it is
        // null.
        if (UnityEngine.Application.isEditor) arrRefresh = new Array();
    }

    public virtual void Update()
    {
        if (UnityEngine.Application.isEditor && arrRefresh == null) Start();
    }

    /// <summary>
    /// Delayed variant that runs the Emotions call as a coroutine on this component; without
    /// Emotions it only prints a message.
    /// </summary>
    public virtual void SetEmotion(float wait, string nameR, bool setAsDefault, float timeBeforeRevertR)
    {
        if (!sEmotions)
            UnityEngine.MonoBehaviour.print(RuntimeServices.op_Addition(((UnityEngine.Object)this).name, " n'a pas de script Emotions.js"));
        else
            StartCoroutine(sEmotions.SetEmotion(wait, nameR, setAsDefault, timeBeforeRevertR));
    }

    /// <summary>
    /// Immediate variant that calls Emotions directly with no wait.
    /// </summary>
    public virtual void SetEmotion(string nameR, bool setAsDefault, float timeBeforeRevertR)
    {
        if (!sEmotions)
            UnityEngine.MonoBehaviour.print(RuntimeServices.op_Addition(((UnityEngine.Object)this).name, " n'a pas de script Emotions.js"));
        else
            sEmotions.SetEmotion(nameR, setAsDefault, timeBeforeRevertR);
    }

    public virtual void GetPlayer()
    {
        // Requires an object tagged Player in the scene.
        UnityEngine.GameObject player = UnityEngine.GameObject.FindGameObjectWithTag("Player");
        Switches = (Switches)player.GetComponent("Switches");
        Inventaire = (Inventory)player.GetComponent(typeof(Inventory));
    }

    public virtual void GetText()
    {
        // Fetches the player's components only when one of them is missing.
        if (!Switches || !Inventaire) GetPlayer();
        int _switch1_ = scriptNPCDial.blocDisplayed;
        // Only block 0 has content; any other block pushes nothing and only clears the lists.
        if (_switch1_ == 0)
        {
            // One endOrJump entry for each choice, in the same order: two choices give two true
            // flags.
            endOrJump.Push(true);
            endOrJump.Push(true);
            textLine.Push("* La porte du Temple est d\u00e9verrouill\u00e9e *");
            textLine.Push("Quelque chose me dit qu'il n'y aura pas de retour possible apr\u00e8s \u00e7a...");
            choices.Push("J'ai encore des choses \u00e0 terminer");
            choices.Push("[Entrer dans le Temple, pas de retour possible]");
            textLineEn.Push("* The Temple's door is unlocked *");
            textLineEn.Push("Something tells me I will not be able to come back after that...");
            choicesEn.Push("I'm not ready, yet");
            choicesEn.Push("[Enter in the Temple]");
            scriptNPCDial.GetText(textLine, textLineEn);
            scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);
        }

        // Clearing after the hand-off means the next call starts from empty lists and does not add
        // a second copy of the lines.
        ClearArrays();
    }

    public virtual void GetReply(int choixFait)
    {
        int _switch2_ = scriptNPCDial.blocDisplayed;
        if (_switch2_ == 0)
        {
            ClearArrays();
            // choixFait indexes the choices pushed in GetText: 0 is "not ready yet", 1 is entering
            // the Temple.
            if (choixFait == 0)
                End(0);
            if (choixFait == 1)
            {
                ((Trigger)GetComponent(typeof(Trigger))).Use(false);
                // Hides the dialogue and sets the next block to 0.
                End(0);
            }
        }
    }

    public virtual void ClearArrays()
    {
        choices = new Array();
        choicesEn = new Array();
        endOrJump = new Array();
        textLine = new Array();
        textLineEn = new Array();
    }

    public virtual void Jump(int nextHop)
    {
        // Sets the block first, so GetText builds the content for the new block.
        scriptNPCDial.blocDisplayed = nextHop;
        GetText();
    }

    public virtual void End(int nextHop)
    {
        // Hides the dialogue before storing the block for its next opening and emptying the lists.
        scriptNPCDial.Display(false);
        scriptNPCDial.blocDisplayed = nextHop;
        ClearArrays();
    }

    public virtual void Main()
    {
    }

    public Sorcerer_porteTempleFin()
    {
    }
}
