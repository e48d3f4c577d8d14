/*
 * Runs the pirate NPC's conversation through the NPCDialog component on the same object, using
 * blocks 0 to 17 selected by NPCDialog.blocDisplayed. GetText builds the current block's French
 * and English lines, its choices and one end flag per choice, then passes them on. GetReply acts
 * on the chosen index: it jumps to another block, or ends the talk and stores the block to open
 * next time. Along the way it adds and completes the "[Quest]MaisonHantee" quest through the
 * player's Switches, checks the "cellierOuvertCabaneHante" switch and sets NPC emotions. Start
 * must run first so that NPCDialog holds this component as sDialogue.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityEngine.UI;
using UnityScript.Lang;
using Array = UnityScript.Lang.Array;

[Serializable]
[AddComponentMenu("Scripts/- Dialogues/SORCERER_PirateGifts")]
public class SORCERER_PirateGifts : MonoBehaviour
{
    /// <summary>
    /// The player's Switches component; GetText loads it through GetPlayer, and GetReply reuses it
    /// for the quest calls in blocks 10 and 14 and the switch test in block 11.
    /// </summary>
    private Switches Switches;

    private NPCDialog scriptNPCDial;

    private Emotions sEmotions;

    private NPC scriptNPC;

    private Stats sStats;

    private Inventory Inventaire;

    /// <summary>
    /// French lines for the block being built, two per block; textLineEn holds the English ones in
    /// the same order.
    /// </summary>
    private Array textLine;

    private Array textLineEn;

    private int choixFait;

    public int numberOfChoicesMax;

    /// <summary>
    /// Entry i of choices, choicesEn and endOrJump describes choice i, the index GetReply receives;
    /// block 11 is the only block with two entries.
    /// </summary>
    private Array choices;

    private Array choicesEn;

    /// <summary>
    /// In this file each flag is true exactly for the choices whose GetReply branch calls End;
    /// blocks 0 and 1 push no flags.
    /// </summary>
    private Array endOrJump;

    /// <summary>
    /// Created only in the editor, where Update uses it as a marker that Start has run.
    /// </summary>
    private Array arrRefresh;

    /// <summary>
    /// The arrays start empty so the first GetText can push into them directly.
    /// </summary>
    public SORCERER_PirateGifts()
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
        // All these components are read from this GameObject; NPCDialog must be present, because
        // its sDialogue field is written next.
        this.scriptNPCDial = (NPCDialog) this.GetComponent(typeof(NPCDialog));
        this.sEmotions = (Emotions) this.GetComponent(typeof(Emotions));
        this.scriptNPCDial.sDialogue = this;
        this.scriptNPC = (NPC) this.GetComponent(typeof(NPC));
        this.sStats = (Stats) this.GetComponent(typeof(Stats));
        if (Application.isEditor)
        {
            this.arrRefresh = new Array();
        }
    }

    public virtual void Update()
    {
        // In the editor, a null marker makes Start run again to restore the references and the
        // sDialogue link; outside the editor this never fires.
        if (Application.isEditor && this.arrRefresh == null)
        {
            this.Start();
        }
    }

    /// <summary>
    /// Starts Emotions.SetEmotion as a coroutine on this component after the given wait; without
    /// Emotions it only logs the object's name.
    /// </summary>
    public virtual void SetEmotion(float wait, string nameR, bool setAsDefault, float timeBeforeRevertR)
    {
        if (!this.sEmotions)
            print(RuntimeServices.op_Addition(this.name, " n'a pas de script Emotions.js"));
        else StartCoroutine(this.sEmotions.SetEmotion(wait, nameR, setAsDefault, timeBeforeRevertR));
    }

    /// <summary>
    /// Calls Emotions.SetEmotion directly; GetReply uses this form before jumping to blocks 4 and
    /// 8.
    /// </summary>
    public virtual void SetEmotion(string nameR, bool setAsDefault, float timeBeforeRevertR)
    {
        if (!this.sEmotions)
            print(RuntimeServices.op_Addition(this.name, " n'a pas de script Emotions.js"));
        else this.sEmotions.SetEmotion(nameR, setAsDefault, timeBeforeRevertR);
    }

    public virtual void GetPlayer()
    {
        // Needs an object tagged Player; if none is found, player is null and the lookups below
        // throw.
        GameObject player = GameObject.FindGameObjectWithTag("Player");
        this.Switches = (Switches) player.GetComponent("Switches");
        this.Inventaire = (Inventory) player.GetComponent(typeof(Inventory));
    }

    public virtual void GetText()
    {
        // Block 11 tests HasSwitch on Switches here, and GetReply later relies on the same
        // reference, so the lookup must succeed before any block is built.
        if (!this.Switches || !this.Inventaire) this.GetPlayer();
        // Only values 0 to 17 are handled; any other value sends nothing to NPCDialog.
        int switch2 = this.scriptNPCDial.blocDisplayed;
        if (switch2 == 0)
        {
            // Blocks 0 and 1 pass two empty lines per language and empty choice and flag arrays;
            // GetReply only clears arrays for them, so no index moves the talk on.
            this.textLine.Push("");
            this.textLine.Push("");
            this.textLineEn.Push("");
            this.textLineEn.Push("");
            this.scriptNPCDial.GetText(this.textLine, this.textLineEn);
            this.scriptNPCDial.GetChoices(this.choices, this.choicesEn, this.endOrJump);
        }
        else if (switch2 == 1)
        {
            this.textLine.Push("");
            this.textLine.Push("");
            this.textLineEn.Push("");
            this.textLineEn.Push("");
            this.scriptNPCDial.GetText(this.textLine, this.textLineEn);
            this.scriptNPCDial.GetChoices(this.choices, this.choicesEn, this.endOrJump);
        }
        else if (switch2 == 2)
        {
            // Block 2 is where the talk rests once the quest is over: its one choice ends the talk
            // and stores 2 again.
            this.endOrJump.Push(true);
            this.textLine.Push("Merci encore pour la maison ! Elle est super !");
            this.textLine.Push("Bon par contre il y a parfois des bruits bizarres en bas, sûrement des rats...");
            this.choices.Push("Heu... C'est sans doute ça... oui...");
            this.textLineEn.Push("Thanks again for the house! Love it!");
            this.textLineEn.Push("Some strange noises sometimes come from the cellar though, probably rats...");
            this.choicesEn.Push("Yeah... That must be that... only rats...");
            this.scriptNPCDial.GetText(this.textLine, this.textLineEn);
            this.scriptNPCDial.GetChoices(this.choices, this.choicesEn, this.endOrJump);
        }
        else if (switch2 == 3)
        {
            // Block 3 opens the main path, which GetReply's jumps carry through 3, 4, 16, 17, 5,
            // 6, 7, 8, 9 and 10 before the talk ends with the quest added.
            this.endOrJump.Push(false);
            this.textLine.Push("* Elle a l'air très ennuyée... et aussi de s'ennuyer*");
            this.textLine.Push("Tss tss tss...");
            this.choices.Push("Hey ! Ça n'a pas l'air d'aller");
            this.textLineEn.Push("*She looks bored and annoyed*");
            this.textLineEn.Push("*Sigh*");
            this.choicesEn.Push("Hey! You don't look so good");
            this.scriptNPCDial.GetText(this.textLine, this.textLineEn);
            this.scriptNPCDial.GetChoices(this.choices, this.choicesEn, this.endOrJump);
        }
        else if (switch2 == 4)
        {
            this.endOrJump.Push(false);
            this.textLine.Push("Non. Je suis totalement perdue, je sais pas trop où aller.");
            this.textLine.Push("Je me suis battue avec les autres pirates... J'ai plus envie de vivre cette vie misérable.");
            this.choices.Push("...");
            this.textLineEn.Push("No, I'm lost. I have no idea where to go.");
            this.textLineEn.Push("I got in a fight with the other pirates... I don't want to live this measly life anymore.");
            this.choicesEn.Push("...");
            this.scriptNPCDial.GetText(this.textLine, this.textLineEn);
            this.scriptNPCDial.GetChoices(this.choices, this.choicesEn, this.endOrJump);
        }
        else if (switch2 == 5)
        {
            this.endOrJump.Push(false);
            this.textLine.Push("Oui, quelques uns.");
            this.textLine.Push("Notre bateau s'est pris dans la glace et on vit sur la plage en attendant les Féeries.");
            this.choices.Push("Mais c'est dans un cycle !");
            this.textLineEn.Push("Yes, a few.");
            this.textLineEn.Push("Our ship got stuck in the ice and we're living there while we wait for the Fairies.");
            this.choicesEn.Push("It's in a cycle!");
            this.scriptNPCDial.GetText(this.textLine, this.textLineEn);
            this.scriptNPCDial.GetChoices(this.choices, this.choicesEn, this.endOrJump);
        }
        else if (switch2 == 6)
        {
            this.endOrJump.Push(false);
            this.textLine.Push("Oui. Et il fait vachement froid...");
            this.textLine.Push("Ça a tendance à rendre les autres nerveux... et agressifs. Fais gaffe si tu vas par là.");
            this.choices.Push("Je ferai attention, salut !");
            this.textLineEn.Push("Yep. And it's so cold out there.");
            this.textLineEn.Push("Makes the others nervous... aggressive too. Be wary if you go there.");
            this.choicesEn.Push("I'll be alright. See you, then!");
            this.scriptNPCDial.GetText(this.textLine, this.textLineEn);
            this.scriptNPCDial.GetChoices(this.choices, this.choicesEn, this.endOrJump);
        }
        else if (switch2 == 7)
        {
            this.endOrJump.Push(false);
            this.textLine.Push("Hé, non, attends !");
            this.textLine.Push("Il y a une maison qui a l'air abandonnée, juste là, je pourrais sans doute aller m'y réchauffer.");
            this.choices.Push("Heu, oui mais quel rapport avec moi ? T'es pas en train de suggérer que... ?!");
            this.textLineEn.Push("Hey! Wait!");
            this.textLineEn.Push("That house, just there looks abandoned, maybe I could warm myself in there.");
            this.choicesEn.Push("Erm, yes. What does it have to do with me. Wait?! Are you suggesting that we...");
            this.scriptNPCDial.GetText(this.textLine, this.textLineEn);
            this.scriptNPCDial.GetChoices(this.choices, this.choicesEn, this.endOrJump);
        }
        else if (switch2 == 8)
        {
            this.endOrJump.Push(false);
            this.textLine.Push("Mais non, idiot ! Non !");
            this.textLine.Push("Y'a un gros cadenas sur la porte, et je suis nulle en crochetage.");
            this.choices.Push("...");
            this.textLineEn.Push("You idiot! Of course not!");
            this.textLineEn.Push("A big padlock is on the door, and I suck at lockpicking.");
            this.choicesEn.Push("...");
            this.scriptNPCDial.GetText(this.textLine, this.textLineEn);
            this.scriptNPCDial.GetChoices(this.choices, this.choicesEn, this.endOrJump);
        }
        else if (switch2 == 9)
        {
            this.endOrJump.Push(false);
            this.textLine.Push("Mais toi t'as une tête à pouvoir crocheter ça.");
            this.textLine.Push("Les aventuriers sont doués pour entrer par effraction chez les gens.");
            this.choices.Push("Bonjour le délit de faciès...");
            this.textLineEn.Push("But it looks like it wouldn't be an issue for you.");
            this.textLineEn.Push("Adventurers are known for breaking into people's houses.");
            this.choicesEn.Push("Hu oh, trade profiling, much?");
            this.scriptNPCDial.GetText(this.textLine, this.textLineEn);
            this.scriptNPCDial.GetChoices(this.choices, this.choicesEn, this.endOrJump);
        }
        else if (switch2 == 10)
        {
            // Block 10's only choice accepts the task; GetReply adds the quest and ends on block
            // 11.
            this.endOrJump.Push(true);
            this.textLine.Push("Ah ouais, tant que tu y es, vérifie qu'il n'y ait rien de dangereux à l'intérieur.");
            this.textLine.Push("Cette baraque me file la chair de poule.");
            this.choices.Push("Bon ça va, j'y vais avant que tu me rajoutes encore des tâches à faire...");
            this.textLineEn.Push("Oh! And while you're at it, take a look inside to see if there's anything dangerous in here.");
            this.textLineEn.Push("This house is creeping me out.");
            this.choicesEn.Push("Alright, I'll do it before you add another task for me to do");
            this.scriptNPCDial.GetText(this.textLine, this.textLineEn);
            this.scriptNPCDial.GetChoices(this.choices, this.choicesEn, this.endOrJump);
        }
        else if (switch2 == 11)
        {
            // Two flags for two choices: true for the first, which ends the talk, and false for
            // the second, which jumps.
            this.endOrJump.Push(true);
            this.endOrJump.Push(false);
            this.textLine.Push("Hé! Je me les gêle ici !");
            this.textLine.Push("T'as fais ce que je t'ai demandé ?");
            this.choices.Push("Je vais le faire");
            // Without the switch a single space is pushed instead, so the second slot still exists
            // and lines up with the second flag; picking it jumps back to block 11 and shows this
            // block again.
            if (this.Switches.HasSwitch("cellierOuvertCabaneHante")) this.choices.Push("Heu, oui... C'est sûr, je crois..."); else this.choices.Push(" ");
            this.textLineEn.Push("Hey! I'm freezing out here!");
            this.textLineEn.Push("Hurry up!");
            this.choicesEn.Push("Yeah, yeah, I'll do it");
            if (this.Switches.HasSwitch("cellierOuvertCabaneHante")) this.choicesEn.Push("Erm. I guess it's... safe?"); else this.choicesEn.Push(" ");
            this.scriptNPCDial.GetText(this.textLine, this.textLineEn);
            this.scriptNPCDial.GetChoices(this.choices, this.choicesEn, this.endOrJump);
        }
        else if (switch2 == 12)
        {
            // Reached from block 11 only when the cellar switch is set; blocks 12, 13, 14 and 15
            // then follow one after another.
            this.endOrJump.Push(false);
            this.textLine.Push("\"Tu crois ?\"");
            this.textLine.Push("Bah y'a des trucs dans la maison ou pas ?");
            this.choices.Push("Si on ne compte pas la \"cave\", la maison est sécurisée");
            this.textLineEn.Push("\"You guess?\"");
            this.textLineEn.Push("Are there threats in this house or not?");
            this.choicesEn.Push("If we don't count the \"cellar\", everything is fine");
            this.scriptNPCDial.GetText(this.textLine, this.textLineEn);
            this.scriptNPCDial.GetChoices(this.choices, this.choicesEn, this.endOrJump);
        }
        else if (switch2 == 13)
        {
            this.endOrJump.Push(false);
            this.textLine.Push("O... kaaay ?");
            this.textLine.Push("Bon bah merci quand même !");
            this.choices.Push("...");
            this.textLineEn.Push("O... kaaay?");
            this.textLineEn.Push("Well, thanks anyway!");
            this.choicesEn.Push("...");
            this.scriptNPCDial.GetText(this.textLine, this.textLineEn);
            this.scriptNPCDial.GetChoices(this.choices, this.choicesEn, this.endOrJump);
        }
        else if (switch2 == 14)
        {
            this.endOrJump.Push(false);
            this.textLine.Push("Tiens, prend mon arme.");
            this.textLine.Push("J'en aurai plus jamais besoin maintenant !");
            this.choices.Push("J'espère...");
            this.textLineEn.Push("Here, take my saber.");
            this.textLineEn.Push("I'll never need it again! Bye!");
            this.choicesEn.Push("I hope so...");
            this.scriptNPCDial.GetText(this.textLine, this.textLineEn);
            this.scriptNPCDial.GetChoices(this.choices, this.choicesEn, this.endOrJump);
        }
        else if (switch2 == 15)
        {
            // Block 15 is the last on the quest path; its reply uses the Trigger and Blink effects
            // and ends on block 2.
            this.endOrJump.Push(true);
            this.textLine.Push("Bon, je vais aller m'installer dans ma nouvelle demeure.");
            this.SetEmotion("happy", false, 3);
            this.textLine.Push("S'il m'arrive un truc, je reviendrai te hanter ! Ah ah !");
            this.choices.Push("Ah ah ! Ah... ouais...");
            this.textLineEn.Push("Well, I'll settle down in my new house then.");
            this.SetEmotion("happy", false, 3);
            this.textLineEn.Push("*Laughing* If anything happens to me, I'll come back to haunt you!");
            this.choicesEn.Push("Hehe... he... yeah...");
            this.scriptNPCDial.GetText(this.textLine, this.textLineEn);
            this.scriptNPCDial.GetChoices(this.choices, this.choicesEn, this.endOrJump);
        }
        else if (switch2 == 16)
        {
            // Block 16 is reached only from block 4 and leads on to block 17.
            this.endOrJump.Push(false);
            this.textLine.Push("Toujours boire, piller des trucs, re-boire...");
            this.textLine.Push("Se choper des malédictions dans des donjons, boire...");
            this.choices.Push("Hey ! Ça ressemble vachement à ma vie !");
            this.textLineEn.Push("Drinking, plundering, drinking again...");
            this.textLineEn.Push("Getting cursed in dungeons, drinking...");
            this.choicesEn.Push("Hey! Looks like MY life!");
            this.scriptNPCDial.GetText(this.textLine, this.textLineEn);
            this.scriptNPCDial.GetChoices(this.choices, this.choicesEn, this.endOrJump);
        }
        else if (switch2 == 17)
        {
            // Block 17's reply jumps back to block 5, so the main path continues from there.
            this.endOrJump.Push(false);
            this.textLine.Push("Oui, par contre ça paie pas très bien.");
            this.textLine.Push("Il parait que les aventuriers s'en sortent bien, quand ils survivent...");
            this.choices.Push("Et donc, il y a des pirates sur la plage ?");
            this.textLineEn.Push("Yeah, but it doesn't pay well.");
            this.textLineEn.Push("I heard adventurers get a lot of gold, when they survive...");
            this.choicesEn.Push("So, pirates are living at the beach?");
            this.scriptNPCDial.GetText(this.textLine, this.textLineEn);
            this.scriptNPCDial.GetChoices(this.choices, this.choicesEn, this.endOrJump);
        }

        // Fresh arrays replace those already given to NPCDialog, so the next GetText starts empty
        // and this class does not change the passed instances.
        this.ClearArrays();
    }

    public virtual void GetReply(int choixFait)
    {
        // Reads the block on screen; each handled block clears the arrays before any Jump, so the
        // block that follows is built from empty arrays.
        int switch3 = this.scriptNPCDial.blocDisplayed;
        if (switch3 == 0)
        {
            // Blocks 0 and 1 offer no choices, so nothing follows the clear.
            this.ClearArrays();
        }
        else if (switch3 == 1)
        {
            this.ClearArrays();
        }
        else if (switch3 == 2)
        {
            this.ClearArrays();
            if (choixFait == 0)
            {
                this.End(2);
            }
        }
        else if (switch3 == 3)
        {
            this.ClearArrays();
            if (choixFait == 0)
            {
                // The sad emotion is set before Jump builds block 4.
                this.SetEmotion("sad", false, 3);
                this.Jump(4);
            }
        }
        else if (switch3 == 4)
        {
            this.ClearArrays();
            if (choixFait == 0)
            {
                this.Jump(16);
            }
        }
        else if (switch3 == 5)
        {
            this.ClearArrays();
            if (choixFait == 0)
            {
                this.Jump(6);
            }
        }
        else if (switch3 == 6)
        {
            this.ClearArrays();
            if (choixFait == 0)
            {
                this.Jump(7);
            }
        }
        else if (switch3 == 7)
        {
            this.ClearArrays();
            if (choixFait == 0)
            {
                // The angry emotion is set before Jump builds block 8.
                this.SetEmotion("angry", false, 3);
                this.Jump(8);
            }
        }
        else if (switch3 == 8)
        {
            this.ClearArrays();
            if (choixFait == 0)
            {
                this.Jump(9);
            }
        }
        else if (switch3 == 9)
        {
            this.ClearArrays();
            if (choixFait == 0)
            {
                this.Jump(10);
            }
        }
        else if (switch3 == 10)
        {
            this.ClearArrays();
            if (choixFait == 0)
            {
                // The quest is added only on this choice, before End stores block 11; for example,
                // a player who leaves here and talks again sees block 11.
                this.Switches.Quest("Add", "[Quest]MaisonHantee");
                this.End(11);
            }
        }
        else if (switch3 == 11)
        {
            this.ClearArrays();
            if (choixFait == 0)
            {
                // Choice 0 ends the talk but keeps block 11, so the same question comes back next
                // time.
                this.End(11);
            }

            // Choice 1 depends on the cellar switch: if it is set, the talk goes to block 12; if
            // not, block 11 is rebuilt.
            if (choixFait == 1 && this.Switches.HasSwitch("cellierOuvertCabaneHante"))
            {
                this.Jump(12);
            }
            else if (choixFait == 1 && !this.Switches.HasSwitch("cellierOuvertCabaneHante"))
            {
                this.Jump(11);
            }
        }
        else if (switch3 == 12)
        {
            this.ClearArrays();
            if (choixFait == 0)
            {
                this.Jump(13);
            }
        }
        else if (switch3 == 13)
        {
            this.ClearArrays();
            if (choixFait == 0)
            {
                this.Jump(14);
            }
        }
        else if (switch3 == 14)
        {
            this.ClearArrays();
            if (choixFait == 0)
            {
                // The quest is marked as succeeded and this NPC's InstantiateItem runs
                // CreateChoice(0), both before block 15 is built.
                this.Switches.Quest("Succeed", "[Quest]MaisonHantee");
                ((InstantiateItem) this.GetComponent(typeof(InstantiateItem))).CreateChoice(0);
                this.Jump(15);
            }
        }
        else if (switch3 == 15)
        {
            this.ClearArrays();
            if (choixFait == 0)
            {
                ((Trigger) this.GetComponent(typeof(Trigger))).Use();
                ((Stats) GameObject.FindGameObjectWithTag("Player").GetComponent(typeof(Stats))).Blink();
                // Use runs before the player blinks, and Trigger.Start is run as a coroutine. End
                // then leaves the next talk at block 2.
                this.StartCoroutine(((Trigger) this.GetComponent(typeof(Trigger))).Start());
                this.End(2);
            }
        }
        else if (switch3 == 16)
        {
            this.ClearArrays();
            if (choixFait == 0)
            {
                this.Jump(17);
            }
        }
        else if (switch3 == 17)
        {
            this.ClearArrays();
            if (choixFait == 0)
            {
                // Sends the talk to block 5, where the main path continues toward the quest offer.
                this.Jump(5);
            }
        }
    }

    /// <summary>
    /// Replaces all five arrays rather than emptying them; GetText and GetReply both call it, so
    /// each block starts from empty arrays.
    /// </summary>
    public virtual void ClearArrays()
    {
        this.choices = new Array();
        this.choicesEn = new Array();
        this.endOrJump = new Array();
        this.textLine = new Array();
        this.textLineEn = new Array();
    }

    /// <summary>
    /// Rebuilds at once, so the path GetReply, Jump, GetText, ClearArrays completes in a single
    /// call.
    /// </summary>
    public virtual void Jump(int nextHop)
    {
        this.scriptNPCDial.blocDisplayed = nextHop;
        this.GetText();
    }

    /// <summary>
    /// Hides the dialog before storing nextHop; End does not call GetText, so nothing is built for
    /// nextHop yet.
    /// </summary>
    public virtual void End(int nextHop)
    {
        this.scriptNPCDial.Display(false);
        this.scriptNPCDial.blocDisplayed = nextHop;
        this.ClearArrays();
    }
}
