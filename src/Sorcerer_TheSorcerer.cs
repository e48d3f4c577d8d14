/*
 * Runs a branching two-language conversation for one NPC by filling parallel arrays for a numbered
 * dialogue bloc and handing them to the NPCDialog component on the same object. Start registers
 * this component as NPCDialog's sDialogue. GetText reads NPCDialog.blocDisplayed and pushes two
 * French and two English lines, the reply choices in both languages and one end flag per choice.
 * It passes these on through NPCDialog.GetText and GetChoices, then resets its arrays. GetReply
 * maps the chosen index for the current bloc either to Jump, which moves to another bloc and
 * builds it at once, or to End, which hides the dialogue and stores the bloc the next conversation
 * starts from. Some replies also set an "angry" emotion through Emotions or record a named switch
 * on the player's Switches.
 */
using Boo.Lang;
using Boo.Lang.Runtime;
using System;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.UI;
using UnityScript.Lang;
using Array = UnityScript.Lang.Array;

[Serializable]
[AddComponentMenu("Scripts/- Dialogues/Sorcerer_TheSorcerer")]
public class Sorcerer_TheSorcerer : MonoBehaviour
{
    /// <summary>
    /// Player-side components, cached by GetPlayer rather than by Start.
    /// </summary>
    private Switches Switches;
    private NPCDialog scriptNPCDial;
    private Emotions sEmotions;
    private NPC scriptNPC;
    private Stats sStats;
    private Inventory Inventaire;
    /// <summary>
    /// French lines of the bloc being built, two per bloc; textLineEn holds the English lines at
    /// the same positions.
    /// </summary>
    private Array textLine;
    private Array textLineEn;
    private int choixFait;
    public int numberOfChoicesMax;
    /// <summary>
    /// Reply texts in choice order; choicesEn holds the English texts at the same indexes, and
    /// GetReply receives the chosen index.
    /// </summary>
    private Array choices;
    private Array choicesEn;
    /// <summary>
    /// One flag per choice at the same index. In every bloc here, true marks a choice that GetReply
    /// answers with End and false one it answers with Jump. For example, bloc 2 pushes true then
    /// false, and its choice 0 calls End(9) while choice 1 calls Jump(3).
    /// </summary>
    private Array endOrJump;
    /// <summary>
    /// Assigned only in Start and only in the editor; Update treats null as the sign that Start has
    /// not set up the references yet.
    /// </summary>
    private Array arrRefresh;

    /// <summary>
    /// Creates the working arrays up front so GetText can push into them before ClearArrays has
    /// ever run; arrRefresh is left null for Start to set.
    /// </summary>
    public Sorcerer_TheSorcerer()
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
        this.scriptNPCDial = (NPCDialog) base.GetComponent(typeof(NPCDialog));
        this.sEmotions = (Emotions) base.GetComponent(typeof(Emotions));
        // Gives NPCDialog a reference to this dialogue script. If no NPCDialog was found, the cast
        // yields null and this assignment throws a NullReferenceException.
        this.scriptNPCDial.sDialogue = this;
        this.scriptNPC = (NPC) base.GetComponent(typeof(NPC));
        this.sStats = (Stats) base.GetComponent(typeof(Stats));
        // arrRefresh is created only inside the editor, so in a build it stays null, but Update's
        // check never fires there because Application.isEditor is false.
        if (Application.isEditor)
        {
            this.arrRefresh = new Array();
        }
    }

    /// <summary>
    /// In the editor only, re-runs Start whenever arrRefresh is null, so the component references
    /// and the sDialogue registration are restored if those fields have been reset.
    /// </summary>
    public virtual void Update()
    {
        if (Application.isEditor && (this.arrRefresh == null))
        {
            this.Start();
        }
    }

    /// <summary>
    /// Delayed variant: starts Emotions.SetEmotion as a coroutine on this component and passes wait
    /// along. Without an Emotions component, it only prints a message naming this object.
    /// </summary>
    public virtual void SetEmotion(float wait, string nameR, bool setAsDefault, float timeBeforeRevertR)
    {
        if (this.sEmotions == null)
        {
            print(RuntimeServices.op_Addition(base.name, " n'a pas de script Emotions.js"));
        }
        else
        {
            this.StartCoroutine(this.sEmotions.SetEmotion(wait, nameR, setAsDefault, timeBeforeRevertR));
        }
    }

    /// <summary>
    /// Immediate variant: calls Emotions.SetEmotion directly. GetReply uses this form with "angry",
    /// false and 3 before moving on to the next bloc.
    /// </summary>
    public virtual void SetEmotion(string nameR, bool setAsDefault, float timeBeforeRevertR)
    {
        if (this.sEmotions == null)
        {
            print(RuntimeServices.op_Addition(base.name, " n'a pas de script Emotions.js"));
        }
        else
        {
            this.sEmotions.SetEmotion(nameR, setAsDefault, timeBeforeRevertR);
        }
    }

    /// <summary>
    /// Finds the object tagged Player and caches its Switches component, looked up by type name
    /// string, and its Inventory component, looked up by type.
    /// </summary>
    public virtual void GetPlayer()
    {
        GameObject player = GameObject.FindGameObjectWithTag("Player");
        this.Switches = (Switches) player.GetComponent("Switches");
        this.Inventaire = (Inventory) player.GetComponent(typeof(Inventory));
    }

    /// <summary>
    /// Builds the current bloc and sends it to NPCDialog, then clears the arrays. Jump calls it
    /// right after changing blocDisplayed.
    /// </summary>
    public virtual void GetText()
    {
        // Player components are fetched on first use and again while either one is missing.
        // GetReply uses Switches in bloc 10 without fetching it, so it relies on this call having
        // run.
        if ((this.Switches == null) || (this.Inventaire == null))
        {
            this.GetPlayer();
        }
        // A blocDisplayed value with no case pushes nothing, so NPCDialog is not called and the
        // arrays are only cleared.
        switch (this.scriptNPCDial.blocDisplayed)
        {
            // The first meeting runs through blocs 0, 1 and 2, then either ends or goes to bloc 3.
            case 0:
                this.endOrJump.Push(false);
                this.textLine.Push("* Il est en train de ranger tout son barda en parlant à sa grenouille *");
                this.textLine.Push("Pffft, encore une semaine de perdue et faut attendre que cette bûcherone termine...");
                this.choices.Push("Pouah ! C'est vous qui sentez comme ça ?");
                this.textLineEn.Push("* He's tidying all his stuff while talking to his frog *");
                this.textLineEn.Push("*Sigh* Another wasted week");
                this.choicesEn.Push("Hurgl! You stink!");
                // Every filled case ends with these two calls: text first, then the choices
                // together with their end flags.
                this.scriptNPCDial.GetText(this.textLine, this.textLineEn);
                this.scriptNPCDial.GetChoices(this.choices, this.choicesEn, this.endOrJump);
                break;

            case 1:
                this.endOrJump.Push(false);
                this.textLine.Push("Ouais. Je viens de terrasser un troll qui contaminait le puits là-bas au fond.");
                this.textLine.Push("C'était pas de tout repos.");
                this.choices.Push("Ah ouais, vous êtes un genre de mage, c'est ça ?");
                this.textLineEn.Push("Sorry about that. I just slained a troll who was contaminating the well over there.");
                this.textLineEn.Push("Wasn't that easy...");
                this.choicesEn.Push("I see, you are some kind of mage, are you?");
                this.scriptNPCDial.GetText(this.textLine, this.textLineEn);
                this.scriptNPCDial.GetChoices(this.choices, this.choicesEn, this.endOrJump);
                break;

            // First bloc with two replies: the flags are pushed in choice order, true for the
            // apology that ends the talk and false for asking about the troll.
            case 2:
                this.endOrJump.Push(true);
                this.endOrJump.Push(false);
                this.textLine.Push("* Dans sa barbe * Pfft, les gens sont gonflants ici...");
                this.textLine.Push("Je suis un sorcier ! UN SOR-CIER !");
                this.choices.Push("Pardon, pardon");
                this.choices.Push("Parlez-moi du troll");
                this.textLineEn.Push("*Mumbling in his beard* *Sigh* People are so annoying out here...");
                this.textLineEn.Push("I'm a sorcerer! A SOR-CE-RER!");
                this.choicesEn.Push("Sorry, sorry");
                this.choicesEn.Push("About that troll");
                this.scriptNPCDial.GetText(this.textLine, this.textLineEn);
                this.scriptNPCDial.GetChoices(this.choices, this.choicesEn, this.endOrJump);
                break;

            case 3:
                this.endOrJump.Push(true);
                this.textLine.Push("Moche, puant... massif. En tombant, il a fait s'écrouler le plafond.");
                this.textLine.Push("Deux secondes de plus et j'étais enterré vivant dans une grotte.");
                this.choices.Push("Wow !");
                this.textLineEn.Push("Ugly, stinky... massive. When he fell, the ceiling collapsed because of the shock.");
                this.textLineEn.Push("Two more seconds and I was burried alive in a cave.");
                this.choicesEn.Push("Oh boy!");
                this.scriptNPCDial.GetText(this.textLine, this.textLineEn);
                this.scriptNPCDial.GetChoices(this.choices, this.choicesEn, this.endOrJump);
                break;

            // Blocs 4 to 8 push two empty lines per language and no choices, so GetChoices
            // receives empty choice and flag arrays. GetReply for these blocs only clears.
            case 4:
                this.textLine.Push(string.Empty);
                this.textLine.Push(string.Empty);
                this.textLineEn.Push(string.Empty);
                this.textLineEn.Push(string.Empty);
                this.scriptNPCDial.GetText(this.textLine, this.textLineEn);
                this.scriptNPCDial.GetChoices(this.choices, this.choicesEn, this.endOrJump);
                break;

            case 5:
                this.textLine.Push(string.Empty);
                this.textLine.Push(string.Empty);
                this.textLineEn.Push(string.Empty);
                this.textLineEn.Push(string.Empty);
                this.scriptNPCDial.GetText(this.textLine, this.textLineEn);
                this.scriptNPCDial.GetChoices(this.choices, this.choicesEn, this.endOrJump);
                break;

            case 6:
                this.textLine.Push(string.Empty);
                this.textLine.Push(string.Empty);
                this.textLineEn.Push(string.Empty);
                this.textLineEn.Push(string.Empty);
                this.scriptNPCDial.GetText(this.textLine, this.textLineEn);
                this.scriptNPCDial.GetChoices(this.choices, this.choicesEn, this.endOrJump);
                break;

            case 7:
                this.textLine.Push(string.Empty);
                this.textLine.Push(string.Empty);
                this.textLineEn.Push(string.Empty);
                this.textLineEn.Push(string.Empty);
                this.scriptNPCDial.GetText(this.textLine, this.textLineEn);
                this.scriptNPCDial.GetChoices(this.choices, this.choicesEn, this.endOrJump);
                break;

            case 8:
                this.textLine.Push(string.Empty);
                this.textLine.Push(string.Empty);
                this.textLineEn.Push(string.Empty);
                this.textLineEn.Push(string.Empty);
                this.scriptNPCDial.GetText(this.textLine, this.textLineEn);
                this.scriptNPCDial.GetChoices(this.choices, this.choicesEn, this.endOrJump);
                break;

            // Reached through End(9) from blocs 2, 3 and 9 itself. Its second choice goes back to
            // the troll story in bloc 3, which ends at bloc 9 again.
            case 9:
                this.endOrJump.Push(true);
                this.endOrJump.Push(false);
                this.textLine.Push("* Il continue ses préparatifs *");
                this.textLine.Push("Pas fâché de m'en aller d'ici, pfff...");
                this.choices.Push("[Le laisser]");
                this.choices.Push("Parlez-moi du troll");
                this.textLineEn.Push("*He keeps packing up*");
                this.textLineEn.Push("Glad to be leaving this forest. *Sigh*");
                this.choicesEn.Push("[Leave him]");
                this.choicesEn.Push("So, you fought a troll?");
                this.scriptNPCDial.GetText(this.textLine, this.textLineEn);
                this.scriptNPCDial.GetChoices(this.choices, this.choicesEn, this.endOrJump);
                break;

            // Opens the ruins conversation, which runs through blocs 10 to 14. GetReply records a
            // switch when its only reply is chosen.
            case 10:
                this.endOrJump.Push(false);
                this.textLine.Push("* Il étudie les ruines *");
                this.textLine.Push("...");
                this.choices.Push("Tiens, vous n'êtes pas encore parti ?");
                this.textLineEn.Push("*He's studying the ruins*");
                this.textLineEn.Push("...");
                this.choicesEn.Push("Hey, I thought you were leaving the region");
                this.scriptNPCDial.GetText(this.textLine, this.textLineEn);
                this.scriptNPCDial.GetChoices(this.choices, this.choicesEn, this.endOrJump);
                break;

            case 11:
                this.endOrJump.Push(false);
                this.textLine.Push("Si, si, mais j'ai vu ces ruines en passant.");
                this.textLine.Push("On dirait qu'il y a une forte magie là-dedans.");
                this.choices.Push("Ah ? C'est pas un truc normal avec les ruines ?");
                this.textLineEn.Push("I am. But I saw those ruins on the way out.");
                this.textLineEn.Push("Looks like there's a strong magic in here.");
                this.choicesEn.Push("Rather common with old ruins, no?");
                this.scriptNPCDial.GetText(this.textLine, this.textLineEn);
                this.scriptNPCDial.GetChoices(this.choices, this.choicesEn, this.endOrJump);
                break;

            case 12:
                this.endOrJump.Push(false);
                this.textLine.Push("Vous le faites exprès de toujours dire des trucs idiots ?");
                this.textLine.Push("Non, ce n'est pas normal !");
                this.choices.Push("Bah moi, j'ai jamais vu de ruines sans trucs hantés au bout");
                this.textLineEn.Push("Are you always saying stupid stuff on purpose?");
                this.textLineEn.Push("It is not common!");
                this.choicesEn.Push("Meh. I've never seen ruins without haunted stuff in it");
                this.scriptNPCDial.GetText(this.textLine, this.textLineEn);
                this.scriptNPCDial.GetChoices(this.choices, this.choicesEn, this.endOrJump);
                break;

            case 13:
                this.endOrJump.Push(false);
                this.textLine.Push("Oui, c'est pas faux.");
                this.textLine.Push("Le Myrmidion serait un endroit meilleur si les mages ne faisaient pas tout le temps n'importe quoi...");
                this.choices.Push("Peut-être...");
                this.textLineEn.Push("Erm, yeah, sure.");
                this.textLineEn.Push("The Myrmidion would be a better place if the mages weren't always messing around...");
                this.choicesEn.Push("Maybe...");
                this.scriptNPCDial.GetText(this.textLine, this.textLineEn);
                this.scriptNPCDial.GetChoices(this.choices, this.choicesEn, this.endOrJump);
                break;

            case 14:
                this.endOrJump.Push(true);
                this.textLine.Push("Enfin bon, j'ai pas la clé et j'en ai ma claque de cette région et de sa nuit éternelle.");
                this.textLine.Push("Je vais me remettre en route.");
                this.choices.Push("D'accord, bon voyage !");
                this.textLineEn.Push("Anyway. I can't open that door and I'm sick of this place, with the eternal night and all.");
                this.textLineEn.Push("I'll be on my way.");
                this.choicesEn.Push("Alright. Have a safe travel!");
                this.scriptNPCDial.GetText(this.textLine, this.textLineEn);
                this.scriptNPCDial.GetChoices(this.choices, this.choicesEn, this.endOrJump);
                break;

            // Repeat bloc after the ruins talk: blocs 14 and 15 both end with End(15), so later
            // conversations open here.
            case 15:
                this.endOrJump.Push(true);
                this.textLine.Push("* Il jette un oeil à la porte des ruines *");
                this.textLine.Push("Je me demande bien ce qu'il y a là-dessous quand-même...");
                this.choices.Push("Parfois, c'est mieux de pas savoir");
                this.textLineEn.Push("* He looks at the temple's door *");
                this.textLineEn.Push("I wonder what lies beneath...");
                this.choicesEn.Push("Sometimes, it's better not to know");
                this.scriptNPCDial.GetText(this.textLine, this.textLineEn);
                this.scriptNPCDial.GetChoices(this.choices, this.choicesEn, this.endOrJump);
                break;

            // Opens a third conversation that runs 16, 17, 18, 19 and then 21 (0x15); bloc 19
            // skips bloc 20.
            case 0x10:
                this.endOrJump.Push(false);
                this.textLine.Push("* Il a l'air très gêné *");
                this.textLine.Push("...");
                this.choices.Push("Toujours là, hein ?");
                this.textLineEn.Push("*He appears somewhat embarrassed*");
                this.textLineEn.Push("...");
                this.choicesEn.Push("Still there, huh?");
                this.scriptNPCDial.GetText(this.textLine, this.textLineEn);
                this.scriptNPCDial.GetChoices(this.choices, this.choicesEn, this.endOrJump);
                break;

            case 0x11:
                this.endOrJump.Push(false);
                this.textLine.Push("Oui, je... J'ai senti une autre source de magie...");
                this.textLine.Push("Les cristaux et puis...");
                this.choices.Push("Ah ! La magie de l'amour !");
                this.textLineEn.Push("Yes, I... I felt another source of magic.");
                this.textLineEn.Push("Crystals, of course, and...");
                this.choicesEn.Push("Ohhh! The magic of love!");
                this.scriptNPCDial.GetText(this.textLine, this.textLineEn);
                this.scriptNPCDial.GetChoices(this.choices, this.choicesEn, this.endOrJump);
                break;

            case 0x12:
                this.endOrJump.Push(false);
                this.textLine.Push("C'est un don chez vous d'être aussi agaçant !");
                this.textLine.Push("Vous le savez ça, pas vrai ?");
                this.choices.Push("Vous allez faire quoi maintenant ?");
                this.textLineEn.Push("How can a single man hold so much annoyingness in him?");
                this.textLineEn.Push("Does it hurt?");
                this.choicesEn.Push("What are you going to do now?");
                this.scriptNPCDial.GetText(this.textLine, this.textLineEn);
                this.scriptNPCDial.GetChoices(this.choices, this.choicesEn, this.endOrJump);
                break;

            case 0x13:
                this.endOrJump.Push(false);
                this.textLine.Push("On étudie ces cristaux avec Élara.");
                this.textLine.Push("Si on pouvait en extraire la puissance...");
                this.choices.Push("Oui ?");
                this.textLineEn.Push("We're studying those crystals with Élara.");
                this.textLineEn.Push("If we could extract their power...");
                this.choicesEn.Push("Yeah?");
                this.scriptNPCDial.GetText(this.textLine, this.textLineEn);
                this.scriptNPCDial.GetChoices(this.choices, this.choicesEn, this.endOrJump);
                break;

            // Within this class, reached only through End(20) from blocs 21 and 20; it is the
            // repeat bloc after the third conversation.
            case 20:
                this.endOrJump.Push(true);
                this.textLine.Push("Bon, quoi encore ?");
                this.textLine.Push("Vous allez encore me dire un truc débile, allez, ouste !");
                this.choices.Push("Ça va, ça va, je m'en vais alors");
                this.textLineEn.Push("What?! What do you want?");
                this.textLineEn.Push("If you open your mouth again, something stupid will come out of it. Shush!");
                this.choicesEn.Push("Okay, I'm leaving then...");
                this.scriptNPCDial.GetText(this.textLine, this.textLineEn);
                this.scriptNPCDial.GetChoices(this.choices, this.choicesEn, this.endOrJump);
                break;

            // Bloc 21 is the last bloc of the third conversation; its single choice ends at bloc
            // 20.
            case 0x15:
                this.endOrJump.Push(true);
                this.textLine.Push("Hmmf... Je sais pas.");
                this.textLine.Push("Je pense qu'on pourrait faire de grandes choses avec !");
                this.choices.Push("D'accord. Bon travail alors");
                this.textLineEn.Push("Well... I don't know.");
                this.textLineEn.Push("I think we could achieve a lot of great things with that much energy!");
                this.choicesEn.Push("Alright. Keep it up then");
                this.scriptNPCDial.GetText(this.textLine, this.textLineEn);
                this.scriptNPCDial.GetChoices(this.choices, this.choicesEn, this.endOrJump);
                break;
        }
        // ClearArrays swaps in new Array objects rather than emptying the old ones. The arrays
        // just passed to NPCDialog keep their contents, while the next GetText starts from empty
        // arrays.
        this.ClearArrays();
    }

    /// <summary>
    /// choixFait is the index of the picked reply, in the order GetText pushed the choices, and it
    /// hides the field of the same name. An index with no branch only clears the arrays and leaves
    /// blocDisplayed unchanged.
    /// </summary>
    public virtual void GetReply(int choixFait)
    {
        // Each branch clears the arrays before calling Jump, because Jump calls GetText, which
        // pushes the next bloc's content into them.
        switch (this.scriptNPCDial.blocDisplayed)
        {
            case 0:
                this.ClearArrays();
                if (choixFait == 0)
                {
                    this.Jump(1);
                }
                break;

            // The angry emotion is set before Jump, so it has already been started when bloc 2's
            // lines reach NPCDialog.
            case 1:
                this.ClearArrays();
                if (choixFait == 0)
                {
                    this.SetEmotion("angry", false, 3f);
                    this.Jump(2);
                }
                break;

            // Choice 0 ends the talk and stores bloc 9 for the next one, while choice 1 jumps to
            // the troll story in bloc 3; at most one of the two ifs can match.
            case 2:
                this.ClearArrays();
                if (choixFait == 0)
                {
                    this.End(9);
                }
                if (choixFait == 1)
                {
                    this.Jump(3);
                }
                break;

            case 3:
                this.ClearArrays();
                if (choixFait == 0)
                {
                    this.End(9);
                }
                break;

            case 4:
                this.ClearArrays();
                break;

            case 5:
                this.ClearArrays();
                break;

            case 6:
                this.ClearArrays();
                break;

            case 7:
                this.ClearArrays();
                break;

            case 8:
                this.ClearArrays();
                break;

            case 9:
                this.ClearArrays();
                if (choixFait == 0)
                {
                    this.End(9);
                }
                if (choixFait == 1)
                {
                    this.Jump(3);
                }
                break;

            case 10:
                this.ClearArrays();
                if (choixFait == 0)
                {
                    // The switch is added before Jump. Switches must already be set, which the
                    // GetText call that built bloc 10 ensured.
                    this.Switches.AddSwitch("sorcererDevantTempleParle");
                    this.Jump(11);
                }
                break;

            case 11:
                this.ClearArrays();
                if (choixFait == 0)
                {
                    this.SetEmotion("angry", false, 3f);
                    this.Jump(12);
                }
                break;

            case 12:
                this.ClearArrays();
                if (choixFait == 0)
                {
                    this.Jump(13);
                }
                break;

            case 13:
                this.ClearArrays();
                if (choixFait == 0)
                {
                    this.Jump(14);
                }
                break;

            // Ends the ruins talk with bloc 15 as the next starting point rather than returning to
            // bloc 10.
            case 14:
                this.ClearArrays();
                if (choixFait == 0)
                {
                    this.End(15);
                }
                break;

            // End(15) makes every later conversation come back to this same bloc.
            case 15:
                this.ClearArrays();
                if (choixFait == 0)
                {
                    this.End(15);
                }
                break;

            case 0x10:
                this.ClearArrays();
                if (choixFait == 0)
                {
                    this.Jump(0x11);
                }
                break;

            case 0x11:
                this.ClearArrays();
                if (choixFait == 0)
                {
                    this.SetEmotion("angry", false, 3f);
                    this.Jump(0x12);
                }
                break;

            case 0x12:
                this.ClearArrays();
                if (choixFait == 0)
                {
                    this.Jump(0x13);
                }
                break;

            case 0x13:
                this.ClearArrays();
                if (choixFait == 0)
                {
                    // From bloc 19 the talk goes straight to bloc 21 (0x15); bloc 20 is reached
                    // only as an end point.
                    this.Jump(0x15);
                }
                break;

            // End(20) makes every later conversation reopen this same bloc.
            case 20:
                this.ClearArrays();
                if (choixFait == 0)
                {
                    this.End(20);
                }
                break;

            case 0x15:
                this.ClearArrays();
                if (choixFait == 0)
                {
                    this.End(20);
                }
                break;
        }
    }

    /// <summary>
    /// Replaces all five working arrays with new empty ones. It runs at the start of every GetReply
    /// branch, after every GetText and in End.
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
    /// Moves the conversation on without closing it, showing the next bloc at once.
    /// </summary>
    public virtual void Jump(int nextHop)
    {
        // This must be set before GetText, which chooses its case from blocDisplayed; Jump(3), for
        // example, makes GetText push the troll story lines.
        this.scriptNPCDial.blocDisplayed = nextHop;
        this.GetText();
    }

    /// <summary>
    /// Closes the dialogue and stores nextHop as the bloc the next conversation opens with, without
    /// building it. For example, End(9) after bloc 2 means the next talk starts at bloc 9.
    /// </summary>
    public virtual void End(int nextHop)
    {
        this.scriptNPCDial.Display(false);
        this.scriptNPCDial.blocDisplayed = nextHop;
        this.ClearArrays();
    }
}
