/*
 * Runs a short branching conversation for one NPC by feeding text to the NPCDialog component on
 * the same object. NPCDialog holds the current block index in blocDisplayed. GetText builds that
 * block's two French lines, two English lines, one choice per language and an end flag, then
 * passes them on. GetReply reads the chosen index and either calls Jump, which moves to another
 * block and rebuilds the text at once, or End, which hides the dialog and stores the block to open
 * next time. Start must run first, because it links this component to NPCDialog through sDialogue.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityEngine.UI;
using UnityScript.Lang;
using Array = UnityScript.Lang.Array;

[Serializable]
[AddComponentMenu("Scripts/- Dialogues/SORCERER_Pecheur")]
public class SORCERER_Pecheur : MonoBehaviour
{
    /// <summary>
    /// The player's Switches component, looked up lazily by GetPlayer; GetText fetches it again
    /// whenever it is missing.
    /// </summary>
    private Switches Switches;

    private NPCDialog scriptNPCDial;

    private Emotions sEmotions;

    private NPC scriptNPC;

    private Stats sStats;

    private Inventory Inventaire;

    /// <summary>
    /// French lines of the block being built, two per block; textLineEn holds the English lines in
    /// the same order.
    /// </summary>
    private Array textLine;

    private Array textLineEn;

    private int choixFait;

    public int numberOfChoicesMax;

    /// <summary>
    /// Entry i of choices, choicesEn and endOrJump all describe the choice that GetReply later
    /// receives as choixFait = i.
    /// </summary>
    private Array choices;

    private Array choicesEn;

    /// <summary>
    /// One flag per choice; in this file it is true exactly where GetReply answers that choice with
    /// End, and false where it answers with Jump.
    /// </summary>
    private Array endOrJump;

    /// <summary>
    /// Created only in the editor, and used only by Update as a marker that Start has already run.
    /// </summary>
    private Array arrRefresh;

    public SORCERER_Pecheur()
    {
        this.textLine = new Array();
        this.textLineEn = new Array();
        this.numberOfChoicesMax = 4;
        this.choices = new Array();
        this.choicesEn = new Array();
        this.endOrJump = new Array();
    }

    public virtual void Start()
    {
        // These components are looked up on the same GameObject; if NPCDialog is missing, the
        // sDialogue assignment below fails.
        this.scriptNPCDial = (NPCDialog) this.GetComponent(typeof(NPCDialog));
        this.sEmotions = (Emotions) this.GetComponent(typeof(Emotions));
        this.scriptNPCDial.sDialogue = this;
        this.scriptNPC = (NPC) this.GetComponent(typeof(NPC));
        this.sStats = (Stats) this.GetComponent(typeof(Stats));
        // Outside the editor arrRefresh stays null, but Update never tests it there.
        if (Application.isEditor)
        {
            this.arrRefresh = new Array();
        }
    }

    public virtual void Update()
    {
        // In the editor, a null arrRefresh makes Update run Start again, which restores the
        // component references and the sDialogue link; once Start has set it, this check does
        // nothing.
        if (Application.isEditor && this.arrRefresh == null)
        {
            this.Start();
        }
    }

    /// <summary>
    /// This overload runs Emotions.SetEmotion as a coroutine on this component; without an Emotions
    /// component it only prints a message.
    /// </summary>
    public virtual void SetEmotion(float wait, string nameR, bool setAsDefault, float timeBeforeRevertR)
    {
        if (!this.sEmotions)
            print(RuntimeServices.op_Addition(this.name, " n'a pas de script Emotions.js"));
        else StartCoroutine(this.sEmotions.SetEmotion(wait, nameR, setAsDefault, timeBeforeRevertR));
    }

    /// <summary>
    /// Same check, but it calls the non-coroutine Emotions.SetEmotion directly.
    /// </summary>
    public virtual void SetEmotion(string nameR, bool setAsDefault, float timeBeforeRevertR)
    {
        if (!this.sEmotions)
            print(RuntimeServices.op_Addition(this.name, " n'a pas de script Emotions.js"));
        else this.sEmotions.SetEmotion(nameR, setAsDefault, timeBeforeRevertR);
    }

    public virtual void GetPlayer()
    {
        // Needs an object tagged Player; if none is found, player is null and the GetComponent
        // calls throw.
        GameObject player = GameObject.FindGameObjectWithTag("Player");
        this.Switches = (Switches) player.GetComponent("Switches");
        this.Inventaire = (Inventory) player.GetComponent(typeof(Inventory));
    }

    public virtual void GetText()
    {
        // Unity's object truth test also treats destroyed components as missing, so a stale
        // reference triggers a new lookup.
        if (!this.Switches || !this.Inventaire) this.GetPlayer();
        // blocDisplayed selects the block; a value outside 0 to 3 pushes nothing and passes
        // nothing to NPCDialog.
        int switch0 = this.scriptNPCDial.blocDisplayed;
        if (switch0 == 0)
        {
            this.endOrJump.Push(false);
            this.textLine.Push("Chuuut !");
            this.textLine.Push("Tu vas effrayer les poissons !");
            this.choices.Push("C'est pour quoi faire les grenades ?");
            this.textLineEn.Push("Shush!");
            this.textLineEn.Push("You'll scare the fish away!");
            this.choicesEn.Push("Huh, what are you doing with those grenades?");
            this.scriptNPCDial.GetText(this.textLine, this.textLineEn);
            this.scriptNPCDial.GetChoices(this.choices, this.choicesEn, this.endOrJump);
        }
        else if (switch0 == 1)
        {
            // Block 1 is reached only from block 0; its single choice ends the talk and leaves
            // block 2 for next time.
            this.endOrJump.Push(true);
            this.textLine.Push("Hé ! Je te dis pas comment faire ton boulot d'aventurier, ok ?");
            this.textLine.Push("Alors tu laisses tomber les jugements et tu me laisse pécher !");
            this.choices.Push("Ouais, c'est bon, je m'en vais alors");
            this.textLineEn.Push("Hey! Do I tell you how to be... an adventurer... or whatever? No!");
            this.textLineEn.Push("So, let me do my job and stop judging... You're scaring the fishes...");
            this.choicesEn.Push("Alright, I'm leaving");
            this.scriptNPCDial.GetText(this.textLine, this.textLineEn);
            this.scriptNPCDial.GetChoices(this.choices, this.choicesEn, this.endOrJump);
        }
        else if (switch0 == 2)
        {
            this.endOrJump.Push(true);
            this.textLine.Push("Nom d'un sanglion ! Ce poisson là est coriace !");
            this.textLine.Push("J'aurais du amener des tonneaux de dynamite...");
            this.choices.Push("...");
            this.textLineEn.Push("'Myrne's sake! That one's a hard fish to catch!");
            this.textLineEn.Push("Should have brought some dynamite barrels...");
            this.choicesEn.Push("...");
            this.scriptNPCDial.GetText(this.textLine, this.textLineEn);
            this.scriptNPCDial.GetChoices(this.choices, this.choicesEn, this.endOrJump);
        }
        else if (switch0 == 3)
        {
            // Block 3's reply jumps to block 0, so a talk started here runs 3, 0, 1 and then ends
            // with blocDisplayed at 2, and block 2's own reply sets 2 again.
            this.endOrJump.Push(false);
            this.textLine.Push("Petits petits petits...");
            this.textLine.Push("Allez petits poissons, venez, venez...");
            this.choices.Push("Salut ! La pêche ?... Parce que vous pêchez... donc...");
            this.textLineEn.Push("Fishies, lil' fishies, come to daddy...");
            this.textLineEn.Push("Come on, don't be shy...");
            this.choicesEn.Push("Hey! You're not doing anything *fishy* I hope! Get it? 'Coz you're fishing...");
            this.scriptNPCDial.GetText(this.textLine, this.textLineEn);
            this.scriptNPCDial.GetChoices(this.choices, this.choicesEn, this.endOrJump);
        }

        // New arrays replace the ones just passed to NPCDialog, so the next block starts empty and
        // this class never changes the instances NPCDialog received.
        this.ClearArrays();
    }

    public virtual void GetReply(int choixFait)
    {
        // Acts on the block still on screen; every block here has one choice, so only choixFait 0
        // leads anywhere.
        int switch1 = this.scriptNPCDial.blocDisplayed;
        if (switch1 == 0)
        {
            this.ClearArrays();
            if (choixFait == 0)
            {
                this.Jump(1);
            }
        }
        else if (switch1 == 1)
        {
            this.ClearArrays();
            if (choixFait == 0)
            {
                this.End(2);
            }
        }
        else if (switch1 == 2)
        {
            this.ClearArrays();
            if (choixFait == 0)
            {
                this.End(2);
            }
        }
        else if (switch1 == 3)
        {
            this.ClearArrays();
            if (choixFait == 0)
            {
                this.Jump(0);
            }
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

    /// <summary>
    /// Sets the block and rebuilds at once, so NPCDialog gets the new text within the same GetReply
    /// call.
    /// </summary>
    public virtual void Jump(int nextHop)
    {
        this.scriptNPCDial.blocDisplayed = nextHop;
        this.GetText();
    }

    /// <summary>
    /// Hides the dialog, then stores nextHop so the next conversation opens on that block; for
    /// example, End(2) after block 1 makes the next talk start at block 2.
    /// </summary>
    public virtual void End(int nextHop)
    {
        this.scriptNPCDial.Display(false);
        this.scriptNPCDial.blocDisplayed = nextHop;
        this.ClearArrays();
    }
}
