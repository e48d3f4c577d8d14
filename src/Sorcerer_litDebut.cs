/*
 * Supplies the lines and answers for the bed in the starting zone and acts on the player's pick.
 * Start finds the sibling components and sets itself as NPCDialog's sDialogue. GetText builds
 * parallel French and English line and choice arrays for the current blocDisplayed, passes them to
 * NPCDialog, then clears them. GetReply reads the same blocDisplayed to decide whether to end the
 * dialogue, show bloc 0 again, or run the sleep sequence. The player's Switches and Inventory are
 * looked up by the "Player" tag only when either one is missing.
 */
using System;
using UnityEngine;
using UnityScript.Lang;
using Array = UnityScript.Lang.Array;

[Serializable]
[AddComponentMenu("Scripts/- Dialogues/Sorcerer_litDebut")]
public class Sorcerer_litDebut : MonoBehaviour
{
    private Switches Switches;
    private NPCDialog scriptNPCDial;
    private Emotions sEmotions;
    private NPC scriptNPC;
    private Stats sStats;
    private Inventory Inventaire;
    /// <summary>
    /// textLine and textLineEn hold matching entries at the same index, as do choices and
    /// choicesEn, and endOrJump gets one entry per choice.
    /// </summary>
    private Array textLine = new Array();
    private Array textLineEn = new Array();
    private int choixFait;
    public int numberOfChoicesMax = 4;
    private Array choices = new Array();
    private Array choicesEn = new Array();
    private Array endOrJump = new Array();
    /// <summary>
    /// Only used as an editor marker: while it is null in the editor, Update runs Start again.
    /// </summary>
    private Array arrRefresh;

    public virtual void Start()
    {
        this.scriptNPCDial = (NPCDialog)this.GetComponent(typeof(NPCDialog));
        this.sEmotions = (Emotions)this.GetComponent(typeof(Emotions));
        this.scriptNPCDial.sDialogue = this;
        this.scriptNPC = (NPC)this.GetComponent(typeof(NPC));
        this.sStats = (Stats)this.GetComponent(typeof(Stats));
        if (Application.isEditor)
            this.arrRefresh = new Array();
    }

    public virtual void Update()
    {
        if (Application.isEditor && this.arrRefresh == null)
            this.Start();
    }

    /// <summary>
    /// This overload starts the Emotions coroutine on this component, so the delay runs here rather
    /// than on the Emotions object.
    /// </summary>
    public virtual void SetEmotion(float wait, string nameR, bool setAsDefault, float timeBeforeRevertR)
    {
        if (!this.sEmotions)
        {
            MonoBehaviour.print(this.name + " n'a pas de script Emotions.js");
        }
        else
        {
            this.StartCoroutine(this.sEmotions.SetEmotion(wait, nameR, setAsDefault, timeBeforeRevertR));
        }
    }

    public virtual void SetEmotion(string nameR, bool setAsDefault, float timeBeforeRevertR)
    {
        if (!this.sEmotions)
        {
            MonoBehaviour.print(this.name + " n'a pas de script Emotions.js");
        }
        else
        {
            this.sEmotions.SetEmotion(nameR, setAsDefault, timeBeforeRevertR);
        }
    }

    public virtual void GetPlayer()
    {
        GameObject player = GameObject.FindGameObjectWithTag("Player");
        this.Switches = (Switches)player.GetComponent("Switches");
        this.Inventaire = (Inventory)player.GetComponent(typeof(Inventory));
    }

    public virtual void GetText()
    {
        // If no object is tagged "Player", GetPlayer throws on the null player before any text is
        // built.
        if (!this.Switches || !this.Inventaire)
            this.GetPlayer();
        switch (this.scriptNPCDial.blocDisplayed)
        {
            case 0:
                this.endOrJump.Push(true);
                this.endOrJump.Push(true);
                this.textLine.Push("* C\'est mon lit *");
                this.textLine.Push("* Il a l\'air bien douillet *");
                if (this.Switches.HasSwitch("canLeaveStartZone"))
                    this.choices.Push("[Dormir] -> Cette zone ne sera plus accessible du jeu");
                else
                    this.choices.Push(" ");
                this.choices.Push("J\'ai encore des choses à faire");
                this.textLineEn.Push("*My bed*");
                this.textLineEn.Push("*Looks very comfy*");
                if (this.Switches.HasSwitch("canLeaveStartZone"))
                    this.choicesEn.Push("[Go to sleep] -> You\'ll never go back to this zone");
                else
                    this.choicesEn.Push(" ");
                this.choicesEn.Push("I still have things to do");
                this.scriptNPCDial.GetText(this.textLine, this.textLineEn);
                this.scriptNPCDial.GetChoices(this.choices, this.choicesEn, this.endOrJump);
                break;
        }
        // ClearArrays assigns new Array objects, so the ones just given to NPCDialog are never
        // emptied or refilled afterwards.
        this.ClearArrays();
    }

    public virtual void GetReply(int choixFait)
    {
        switch (this.scriptNPCDial.blocDisplayed)
        {
            case 0:
                this.ClearArrays();
                // Sleeping shows the "three weeks later" message, sets the player's respawn point,
                // restarts and uses this object's Trigger, then closes the dialogue with bloc 0
                // ready for next time.
                if (choixFait == 0 && this.Switches.HasSwitch("canLeaveStartZone"))
                {
                    ((OnScreenMessage)GameObject.FindGameObjectWithTag("Player").GetComponent(typeof(OnScreenMessage))).DisplayText(
                        "Three weeks later",
                        "Trois semaines plus tard",
                        0);
                    ((Stats)GameObject.FindGameObjectWithTag("Player").GetComponent(typeof(Stats))).SetRespawnPoint(
                        new Vector3(27.011f, -147.447f, 472.363f), 
                        180, 
                        "Sorcerer_Auberge",
                        0.99f,
                        true);
                    this.StartCoroutine(((Trigger)this.GetComponent(typeof(Trigger))).Start());
                    ((Trigger)this.GetComponent(typeof(Trigger))).Use(false);
                    this.End(0);
                }
                else if (choixFait == 0 && !this.Switches.HasSwitch("canLeaveStartZone"))
                    this.Jump(0);
                // This is a separate if, not an else: only index 1 reaches it, since the branches
                // above handle index 0.
                if (choixFait == 1)
                    this.End(0);
                break;
        }
    }

    public virtual void ClearArrays()
    {
        this.choices = new Array();
        this.choicesEn = new Array();
        this.endOrJump = new Array();
        this.textLine = new Array();
        this.textLineEn = new Array();
    }

    public virtual void Jump(int nextHop)
    {
        // blocDisplayed is set first because GetText picks its text from it.
        this.scriptNPCDial.blocDisplayed = nextHop;
        this.GetText();
    }

    public virtual void End(int nextHop)
    {
        this.scriptNPCDial.Display(false);
        // The bloc stored here is the one GetText builds the next time the dialogue asks for text.
        this.scriptNPCDial.blocDisplayed = nextHop;
        this.ClearArrays();
    }

    public virtual void Main()
    {
    }
}
