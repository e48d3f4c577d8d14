/*
 * Runs one NPC's branching conversation as a set of numbered blocks on top of the NPCDialog
 * component on the same object. GetText reads NPCDialog.blocDisplayed and fills parallel French
 * and English line and choice arrays plus an endOrJump array. It hands them to NPCDialog, then
 * swaps in fresh arrays. GetReply receives the index the player picked for the current block. It
 * updates player switches, quest state and inventory where a block calls for it, then either Jumps
 * to another block, which rebuilds its text at once, or Ends, which hides the dialog and leaves
 * the block set to 5. Player Switches and Inventory are looked up lazily inside GetText, so
 * GetText must have run before GetReply touches them.
 */
using System;
using System.Collections.Generic;
using Boo.Lang.Runtime;
using UnityScript.Lang;
using UnityEngine;
using Array = UnityScript.Lang.Array;

/// <summary>
/// The block content lives in two switch statements, GetText and GetReply, that must stay in step.
/// The position of each choice GetText pushes is the choixFait value GetReply tests for that same
/// block number.
/// </summary>
[Serializable]
[AddComponentMenu("Scripts/- Dialogues/Sorcerer_scientifiqueLac")]
public class Sorcerer_scientifiqueLac : MonoBehaviour
{
    /// <summary>
    /// Player's switch store, fetched by GetPlayer from the Player-tagged object. It serves both
    /// plain flags (HasSwitch/AddSwitch) and quest calls (Quest with "Add" or "Succeed").
    /// </summary>
    private Switches Switches;
    /// <summary>
    /// Its blocDisplayed selects which block GetText builds and GetReply answers, and it receives
    /// the built arrays through GetText and GetChoices.
    /// </summary>
    private NPCDialog scriptNPCDial;
    private Emotions sEmotions;
    private NPC scriptNPC;
    private Stats sStats;
    /// <summary>
    /// Player inventory, used only in block 17 to count and remove cristalGlow items.
    /// </summary>
    private Inventory Inventaire;
    /// <summary>
    /// French lines for the block being built; textLineEn holds the English lines in the same
    /// order. Every block pushes exactly two lines into each.
    /// </summary>
    private Array textLine;
    private Array textLineEn;
    /// <summary>
    /// Inside GetReply, the parameter of the same name shadows this field.
    /// </summary>
    private int choixFait;
    /// <summary>
    /// Public, so Unity serializes it and a value saved in the Inspector replaces this constructor
    /// default of 4. The longest choice list any block here builds, in blocks 5 and 17, has exactly
    /// 4 entries.
    /// </summary>
    public int numberOfChoicesMax;
    /// <summary>
    /// Choice labels, with choicesEn kept index-aligned. A label's index is the choixFait that
    /// GetReply later receives.
    /// </summary>
    private Array choices;
    private Array choicesEn;
    /// <summary>
    /// Booleans pushed one per choice and passed to GetChoices; every block pushes as many of these
    /// as choices. A true sits in exactly the slots whose GetReply branch calls End (slot 0 of
    /// blocks 4, 5, 6, 13, 17, 19, 21 and 24), and a false in slots that Jump.
    /// </summary>
    private Array endOrJump;
    /// <summary>
    /// Allocated only by Start and only in the editor. Update treats a null value as the signal to
    /// rerun Start.
    /// </summary>
    private Array arrRefresh;

    /// <summary>
    /// All working arrays start empty so the first GetText can Push into them; arrRefresh is left
    /// null until Start runs.
    /// </summary>
    public Sorcerer_scientifiqueLac()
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
        // These lookups expect NPCDialog, Emotions, NPC and Stats on this same GameObject. A
        // missing NPCDialog casts to null and the sDialogue assignment below then throws.
        this.scriptNPCDial = (NPCDialog)this.GetComponent(typeof(NPCDialog));
        this.sEmotions = (Emotions)this.GetComponent(typeof(Emotions));
        // Registers this component with the dialog as its sDialogue.
        this.scriptNPCDial.sDialogue = this;
        this.scriptNPC = (NPC)this.GetComponent(typeof(NPC));
        this.sStats = (Stats)this.GetComponent(typeof(Stats));
        // In a build arrRefresh stays null, but Update also checks isEditor, so the rerun of Start
        // only ever happens in the editor.
        if(Application.isEditor)
            this.arrRefresh = new Array();
    }

    public virtual void Update()
    {
        // Whenever arrRefresh is null in the editor, Start runs again. That re-fetches every
        // component reference and re-registers with NPCDialog; once Start has set arrRefresh, the
        // check fails on later frames.
        if (Application.isEditor && this.arrRefresh == null)
            Start();
    }

    /// <summary>
    /// Delayed overload: starts Emotions.SetEmotion as a coroutine owned by this component,
    /// forwarding the wait. Without an Emotions component it only prints a message built from the
    /// object's name and does nothing else.
    /// </summary>
    public virtual void SetEmotion(float wait, string nameR, bool setAsDefault, float timeBeforeRevertR)
    {
        if (this.sEmotions == null)
            print(RuntimeServices.op_Addition(this.name, " n\'a pas de script Emotions.js"));
        else
            StartCoroutine(this.sEmotions.SetEmotion(wait, nameR, setAsDefault, timeBeforeRevertR));
    }

    /// <summary>
    /// Immediate overload: same missing-component handling, but calls Emotions.SetEmotion directly
    /// with no coroutine or wait.
    /// </summary>
    public virtual void SetEmotion(string nameR, bool setAsDefault, float timeBeforeRevertR)
    {
        if (this.sEmotions == null)
            print(RuntimeServices.op_Addition(this.name, " n\'a pas de script Emotions.js"));
        else
            this.sEmotions.SetEmotion(nameR, setAsDefault, timeBeforeRevertR);
    }

    /// <summary>
    /// Fetches both player references from the first object tagged "Player". Switches is looked up
    /// by its type name as a string, Inventory by Type. If no object carries the tag, gameObject is
    /// null and the first GetComponent call throws.
    /// </summary>
    public virtual void GetPlayer()
    {
        GameObject gameObject = GameObject.FindGameObjectWithTag("Player");
        this.Switches = (Switches)gameObject.GetComponent("Switches");
        this.Inventaire = (Inventory)gameObject.GetComponent(typeof(Inventory));
    }

    public virtual void GetText()
    {
        // Lazy lookup: the first call, or any call after either reference has become null,
        // refetches both from the player.
        if (this.Switches == null || this.Inventaire == null)
            this.GetPlayer();
        // Any block number without a case here pushes nothing and calls nothing on NPCDialog; only
        // the ClearArrays after the switch runs.
        switch (this.scriptNPCDial.blocDisplayed)
        {
            case 0:
                // Linear block pattern used by most cases: one false, two lines, one choice.
                // GetReply answers choice 0 with a Jump.
                this.endOrJump.Push(false);
                this.textLine.Push("Tiens, salut !");
                this.textLine.Push("Il fait pas un peu froid pour se promener dehors comme ça ?");
                this.choices.Push("Ça n\'a pas l\'air de te déranger toi non plus");
                this.textLineEn.Push("Oh, hi!");
                this.textLineEn.Push("Isn\'t it a little cold to wander outside like that?");
                this.choicesEn.Push("It does not seem to bother you either");
                this.scriptNPCDial.GetText(this.textLine, this.textLineEn);
                this.scriptNPCDial.GetChoices(this.choices, this.choicesEn, this.endOrJump);
                break;
            case 1:
                this.endOrJump.Push(false);
                this.textLine.Push("Hmmm... Tu marques un point mon grand !");
                this.textLine.Push("Enfin, moi je suis là pour le travail.");
                this.choices.Push("Ah bon ?");
                this.textLineEn.Push("Erm, you got me!");
                this.textLineEn.Push("Except I\'m here for work.");
                this.choicesEn.Push("Really?");
                this.scriptNPCDial.GetText(this.textLine, this.textLineEn);
                this.scriptNPCDial.GetChoices(this.choices, this.choicesEn, this.endOrJump);
                break;
            case 2:
                this.endOrJump.Push(false);
                this.textLine.Push("J\'étudie ce lac, enfin, ses cristaux surtout.");
                this.textLine.Push("Ils sont apparus y\'a peu de temps, c\'est vraiment singulier...");
                this.choices.Push("Combien de temps ?");
                this.textLineEn.Push("I\'m studying this lake, well, its crystals mostly.");
                this.textLineEn.Push("They appeared not too long ago, it is really odd...");
                this.choicesEn.Push("How much time?");
                this.scriptNPCDial.GetText(this.textLine, this.textLineEn);
                this.scriptNPCDial.GetChoices(this.choices, this.choicesEn, this.endOrJump);
                break;
            case 3:
                this.endOrJump.Push(false);
                this.textLine.Push("Ça va faire quelques semaines.");
                this.textLine.Push("Je me demande bien ce qui a pu causer ça.");
                this.choices.Push("Hmm, c\'est étrange");
                this.textLineEn.Push("A few weeks ago.");
                this.textLineEn.Push("I wonder what could have caused this.");
                this.choicesEn.Push("Weird");
                this.scriptNPCDial.GetText(this.textLine, this.textLineEn);
                this.scriptNPCDial.GetChoices(this.choices, this.choicesEn, this.endOrJump);
                break;
            case 4:
                // Block 4 offers two slots. Slot 0 ends the talk; slot 1 is the offer to help,
                // shown only while neither cristal2 nor the quest switch is set. Otherwise a
                // single space fills slot 1 so the list length and indices stay the same.
                this.endOrJump.Push(true);
                this.endOrJump.Push(false);
                this.textLine.Push("Bon, faut que je me remette au travail.");
                this.textLine.Push("Pas le temps de discuter.");
                this.choices.Push("D\'accord");
                if (!this.Switches.HasSwitch("cristal2") && !this.Switches.HasSwitch("[Quest]cristauxLac"))
                    this.choices.Push("J\'aimerais t\'aider");
                else
                    this.choices.Push(" ");
                this.textLineEn.Push("Well, I have to get back to work.");
                this.textLineEn.Push("No time for small talk.");
                this.choicesEn.Push("Fine");
                // The English list repeats the same test as the French one, so both lists take the
                // same branch and keep equal length.
                if (!this.Switches.HasSwitch("cristal2") && !this.Switches.HasSwitch("[Quest]cristauxLac"))
                    this.choicesEn.Push("I would like to help");
                else
                    this.choicesEn.Push(" ");
                this.scriptNPCDial.GetText(this.textLine, this.textLineEn);
                this.scriptNPCDial.GetChoices(this.choices, this.choicesEn, this.endOrJump);
                break;
            case 5:
                // Block 5 is the hub that every End returns to. It has four slots: leave, offer
                // help, ask about being a mage, and talk about crystals.
                this.endOrJump.Push(true);
                this.endOrJump.Push(false);
                this.endOrJump.Push(false);
                this.endOrJump.Push(false);
                this.textLine.Push("Désolée mais j\'ai du travail.");
                this.textLine.Push("J\'ai pas le temps de discuter.");
                this.choices.Push("Pas de soucis, salut !");
                if (!this.Switches.HasSwitch("cristal2") && !this.Switches.HasSwitch("[Quest]cristauxLac"))
                    this.choices.Push("J\'aimerais t\'aider");
                else
                    this.choices.Push(" ");
                this.choices.Push("T\'es bien une mage ?");
                // The crystal slot uses the opposite quest test to the help slot. It shows only
                // while the quest switch is set and cristal2 is not, so at most one of slots 1 and
                // 3 carries text.
                if (!this.Switches.HasSwitch("cristal2") && this.Switches.HasSwitch("[Quest]cristauxLac"))
                    this.choices.Push("A propos des cristaux...");
                else
                    this.choices.Push(" ");
                this.textLineEn.Push("Sorry, but I\'m busy.");
                this.textLineEn.Push("No time to talk.");
                this.choicesEn.Push("Sure thing, bye!");
                if (!this.Switches.HasSwitch("cristal2") && !this.Switches.HasSwitch("[Quest]cristauxLac"))
                    this.choicesEn.Push("I would like to help");
                else
                    this.choicesEn.Push(" ");
                this.choicesEn.Push("You are a mage, right?");
                if (!this.Switches.HasSwitch("cristal2") && this.Switches.HasSwitch("[Quest]cristauxLac"))
                    this.choicesEn.Push("About the crystals...");
                else
                    this.choicesEn.Push(" ");
                this.scriptNPCDial.GetText(this.textLine, this.textLineEn);
                this.scriptNPCDial.GetChoices(this.choices, this.choicesEn, this.endOrJump);
                break;
            case 6:
                // Single-slot block whose only choice ends the conversation, matching the true
                // pushed here.
                this.endOrJump.Push(true);
                this.textLine.Push("M\'aider ? T\'es pas vraiment qualifié pour ça, ne le prends pas mal.");
                this.textLine.Push("Mais si tu tombais sur d\'autres cristaux, ailleurs qu\'au lac, n\'hésite pas à m\'en apporter.");
                this.choices.Push("Ok, je le ferai");
                this.textLineEn.Push("Helping me? Don\'t take it the wrong way but you\'re not really qualified for that kind of job.");
                this.textLineEn.Push("But you could bring me some crystals if you find some. Maybe there are some outside of the lake area.");
                this.choicesEn.Push("Sure!");
                this.scriptNPCDial.GetText(this.textLine, this.textLineEn);
                this.scriptNPCDial.GetChoices(this.choices, this.choicesEn, this.endOrJump);
                break;
            case 7:
                this.endOrJump.Push(false);
                this.textLine.Push("Oh ? C\'est le chapeau qui t\'as mis la puce à l\'oreille ?");
                this.textLine.Push("Ou le fait que je me trimballe un bâton de mage ?");
                this.choices.Push("T\'as pas l\'air d\'être comme les autres mages");
                this.textLineEn.Push("Huh? Did the hat put you on the track?");
                this.textLineEn.Push("Or is it the fact I\'m using a mage\'s staff?");
                this.choicesEn.Push("You do not look like the other mages");
                this.scriptNPCDial.GetText(this.textLine, this.textLineEn);
                this.scriptNPCDial.GetChoices(this.choices, this.choicesEn, this.endOrJump);
                break;
            case 8:
                this.endOrJump.Push(false);
                this.textLine.Push("Parce que je ne suis pas en sous-vêtements en train de mettre le feu à tout ce que je trouve ?");
                this.textLine.Push("Ça viendra, mais plus tard. Je fais très attention à ce que je fais avec ma magie.");
                this.choices.Push("Ah ?");
                this.textLineEn.Push("Probably because I\'m not in underwear, setting everything around me on fire.");
                this.textLineEn.Push("I probably will, but not before a long time, I\'m using magic very carefully.");
                this.choicesEn.Push("Okay...");
                this.scriptNPCDial.GetText(this.textLine, this.textLineEn);
                this.scriptNPCDial.GetChoices(this.choices, this.choicesEn, this.endOrJump);
                break;
            case 9:
                this.endOrJump.Push(false);
                this.textLine.Push("J\'ai mis au point une nouvelle discipline... Un truc pour pas se détraquer l\'esprit.");
                this.textLine.Push("J\'appelle ça la Techno-Magie !");
                this.choices.Push("Huh ? La tekto-quoi ?");
                this.textLineEn.Push("I have developed a new discipline. Something to avoid cracking my mind.");
                this.textLineEn.Push("I call it Techno-Magic!");
                this.choicesEn.Push("Huh, tekto-what?");
                this.scriptNPCDial.GetText(this.textLine, this.textLineEn);
                this.scriptNPCDial.GetChoices(this.choices, this.choicesEn, this.endOrJump);
                break;
            case 10:
                this.endOrJump.Push(false);
                this.textLine.Push("Techno-Magie, c\'est un nom que j\'ai inventé.");
                this.textLine.Push("J\'avais pensé à \"Science\" mais ça donne pas top pour nommer ceux qui la pratiquerait...");
                this.choices.Push("...");
                this.textLineEn.Push("Techno-Magic. It\'s a name I invented.");
                this.textLineEn.Push("I tought about \"Science\" but then the name sounds weird for the practitioners.");
                this.choicesEn.Push("...");
                this.scriptNPCDial.GetText(this.textLine, this.textLineEn);
                this.scriptNPCDial.GetChoices(this.choices, this.choicesEn, this.endOrJump);
                break;
            case 11:
                // Block 11 pushes two empty strings per language and no choices or endOrJump
                // values, so GetChoices receives three empty arrays. No Jump or End in this file
                // targets 11.
                this.textLine.Push(string.Empty);
                this.textLine.Push(string.Empty);
                this.textLineEn.Push(string.Empty);
                this.textLineEn.Push(string.Empty);
                this.scriptNPCDial.GetText(this.textLine, this.textLineEn);
                this.scriptNPCDial.GetChoices(this.choices, this.choicesEn, this.endOrJump);
                break;
            case 12:
                this.endOrJump.Push(false);
                this.textLine.Push("Pfff... On m\'a virée de l\'Académie des Mages...");
                this.textLine.Push("Ils disent que ça n\'a aucun avenir et que je manque d\'imagination.");
                this.choices.Push("Ils marquent un point, c\'est cool les explosions");
                this.textLineEn.Push("*Sigh* I\'ve been fired from the Academy of Magic.");
                this.textLineEn.Push("They said it has no future and that I lack imagination. That I\'d better blast things up.");
                this.choicesEn.Push("Explosions are cool, they got a point");
                this.scriptNPCDial.GetText(this.textLine, this.textLineEn);
                this.scriptNPCDial.GetChoices(this.choices, this.choicesEn, this.endOrJump);
                break;
            case 13:
                this.endOrJump.Push(true);
                this.textLine.Push("Oui, mais je sais qu\'en étudiant le Myrmidion et ses mystères, on accomplira de grandes choses !");
                this.textLine.Push("Enfin bref, faut que je retourne travailler...");
                this.choices.Push("D\'accord, je te laisse alors");
                this.textLineEn.Push("Sure, but I\'m certain that by studying the Myrmidion and its mistery, we will accomplish great things!");
                this.textLineEn.Push("Anyway, I have to get back to work...");
                this.choicesEn.Push("Sure. Bye!");
                this.scriptNPCDial.GetText(this.textLine, this.textLineEn);
                this.scriptNPCDial.GetChoices(this.choices, this.choicesEn, this.endOrJump);
                break;
            case 14:
                this.endOrJump.Push(false);
                this.textLine.Push("Bah c\'est très simple.");
                this.textLine.Push("Au lieu de faire n\'importe quoi avec ma magie j\'étudie d\'abord les choses.");
                this.choices.Push("Ah bon ? Pourquoi faire ?");
                this.textLineEn.Push("It\'s simple, really.");
                this.textLineEn.Push("Instead of messing around randomly with magic, I first study the world and how things work.");
                this.choicesEn.Push("Huh? Why?");
                this.scriptNPCDial.GetText(this.textLine, this.textLineEn);
                this.scriptNPCDial.GetChoices(this.choices, this.choicesEn, this.endOrJump);
                break;
            case 15:
                this.endOrJump.Push(false);
                this.textLine.Push("Les sciencifeurs ? Nul !");
                this.textLine.Push("Ou alors scientologues, mais je le sentais pas du tout ce nom, je sais pas pourquoi");
                this.choices.Push("Et ça consiste en quoi alors ?");
                this.textLineEn.Push("Scienticians... Lame!");
                this.textLineEn.Push("Or scientologists, but I had a bad feeling about this one, don\'t know why.");
                this.choicesEn.Push("And what does it consist of, then?");
                this.scriptNPCDial.GetText(this.textLine, this.textLineEn);
                this.scriptNPCDial.GetChoices(this.choices, this.choicesEn, this.endOrJump);
                break;
            case 16:
                this.endOrJump.Push(false);
                this.textLine.Push("Pour comprendre comment tout fonctionne tiens, et comment les choses fonctionnent entre elles.");
                this.textLine.Push("Par exemple j\'évite de mettre le feu à de la poudre avant d\'en connaitre la composition.");
                this.choices.Push("Et les autres mages, ils en pensent quoi ?");
                this.textLineEn.Push("To understand how everything is working and how things are connected.");
                this.textLineEn.Push("For example, I avoid putting powder on fire before I know its composition.");
                this.choicesEn.Push("What do the other mages thing about that?");
                this.scriptNPCDial.GetText(this.textLine, this.textLineEn);
                this.scriptNPCDial.GetChoices(this.choices, this.choicesEn, this.endOrJump);
                break;
            case 17:
                // Block 17 lets the player hand over crystals in a fixed order: slot 1 needs no
                // cristal0, slot 2 needs cristal0 without cristal1, and slot 3 needs both without
                // cristal2. Each slot also needs at least one cristalGlow, so at most one slot
                // carries text. Example: with cristal0 set, cristal1 unset and two cristalGlow,
                // slot 1 is " " (cristal0 present), slot 2 shows the another-crystal line, and
                // slot 3 is " " (cristal1 missing).
                this.endOrJump.Push(true);
                this.endOrJump.Push(false);
                this.endOrJump.Push(false);
                this.endOrJump.Push(false);
                this.textLine.Push("Oui ? T\'as du nouveau ?");
                this.textLine.Push("Des échantillons, peut-être ?");
                this.choices.Push("Non, rien de tout ça, désolé");
                if (!this.Switches.HasSwitch("cristal0") && this.Inventaire.CountItems("cristalGlow") >= 1)
                    this.choices.Push("Oui ! [Lui donner un cristal]");
                else
                    this.choices.Push(" ");
                if (this.Switches.HasSwitch("cristal0") && !this.Switches.HasSwitch("cristal1") && this.Inventaire.CountItems("cristalGlow") >= 1)
                    this.choices.Push("Oui ! [Lui donner un nouveau cristal]");
                else
                    this.choices.Push(" ");
                if (this.Switches.HasSwitch("cristal0") && this.Switches.HasSwitch("cristal1") && !this.Switches.HasSwitch("cristal2") && this.Inventaire.CountItems("cristalGlow") >= 1)
                    this.choices.Push("Oui ! [Lui donner un troisième cristal]");
                else
                    this.choices.Push(" ");
                this.textLineEn.Push("Anything new?");
                this.textLineEn.Push("Did you find samples?");
                this.choicesEn.Push("Nope, I\'m sorry");
                if (!this.Switches.HasSwitch("cristal0") && this.Inventaire.CountItems("cristalGlow") >= 1)
                    this.choicesEn.Push("Yep [Give her a crystal]");
                else
                    this.choicesEn.Push(" ");
                if (this.Switches.HasSwitch("cristal0") && !this.Switches.HasSwitch("cristal1") && this.Inventaire.CountItems("cristalGlow") >= 1)
                    this.choicesEn.Push("Yep [Give her another crystal]");
                else
                    this.choicesEn.Push(" ");
                if (this.Switches.HasSwitch("cristal0") && this.Switches.HasSwitch("cristal1") && !this.Switches.HasSwitch("cristal2") && this.Inventaire.CountItems("cristalGlow") >= 1)
                    this.choicesEn.Push("Yep [Give her a third crystal]");
                else
                    this.choicesEn.Push(" ");
                this.scriptNPCDial.GetText(this.textLine, this.textLineEn);
                this.scriptNPCDial.GetChoices(this.choices, this.choicesEn, this.endOrJump);
                break;
            case 18:
                this.endOrJump.Push(false);
                this.textLine.Push("Super ! Voyons voir ce que peut nous apprendre ce cristal...");
                this.textLine.Push("* Elle lance quelques sorts dessus avec son bâton jusqu\'à ce que le cristal explose *");
                this.choices.Push("...");
                this.textLineEn.Push("Great! Let\'s see what we can learn from it...");
                this.textLineEn.Push("*She casts spells on it with her staff until the crystal bursts into flames*");
                this.choicesEn.Push("...");
                this.scriptNPCDial.GetText(this.textLine, this.textLineEn);
                this.scriptNPCDial.GetChoices(this.choices, this.choicesEn, this.endOrJump);
                break;
            case 19:
                this.endOrJump.Push(true);
                this.textLine.Push("* Elle éteint son chapeau qui commencait à prendre feu *");
                this.textLine.Push("Hum... Instables ces machins...");
                this.choices.Push("...");
                this.textLineEn.Push("*Putting off the fire on her hat*");
                this.textLineEn.Push("Erm. Not very stable, those crystals.");
                this.choicesEn.Push("...");
                this.scriptNPCDial.GetText(this.textLine, this.textLineEn);
                this.scriptNPCDial.GetChoices(this.choices, this.choicesEn, this.endOrJump);
                break;
            case 20:
                this.endOrJump.Push(false);
                this.textLine.Push("Okay, je vais faire plus attention cette fois.");
                this.textLine.Push("* Elle lance des sorts sur le cristal qui finit par se fendre en deux *");
                this.choices.Push("Pas évident...");
                this.textLineEn.Push("Okay, I\'ll be more careful this time.");
                this.textLineEn.Push("*She casts spells on the crystal, which ends up cut in half*");
                this.choicesEn.Push("Erm...");
                this.scriptNPCDial.GetText(this.textLine, this.textLineEn);
                this.scriptNPCDial.GetChoices(this.choices, this.choicesEn, this.endOrJump);
                break;
            case 21:
                this.endOrJump.Push(true);
                this.textLine.Push("Au moins ça n\'a pas explosé.");
                this.textLine.Push("Il y a tellement d\'énergie là-dedans...");
                this.choices.Push("...");
                this.textLineEn.Push("At least, it didn\'t explode.");
                this.textLineEn.Push("There is so much energy in those things...");
                this.choicesEn.Push("...");
                this.scriptNPCDial.GetText(this.textLine, this.textLineEn);
                this.scriptNPCDial.GetChoices(this.choices, this.choicesEn, this.endOrJump);
                break;
            case 22:
                this.endOrJump.Push(false);
                this.textLine.Push("Bien, voyons celui-ci.");
                this.textLine.Push("* Elle le bombarde de sorts et parvient à le faire changer de couleur *");
                this.choices.Push("*Clap clap* Un autre tour ! Un autre tour !");
                this.textLineEn.Push("Okay, let\'s see this one.");
                this.textLineEn.Push("*She hurls spells at the crystal until it changes color*");
                this.choicesEn.Push("*Clap clap* Again! Again!");
                this.scriptNPCDial.GetText(this.textLine, this.textLineEn);
                this.scriptNPCDial.GetChoices(this.choices, this.choicesEn, this.endOrJump);
                break;
            case 23:
                this.endOrJump.Push(false);
                this.textLine.Push("Tiens ! Ça réagit bien à la nécromancie.");
                this.textLine.Push("Je crois que celui-ci est vide, tu peux l\'avoir si tu veux...");
                this.choices.Push("Merci");
                this.textLineEn.Push("Weird. Necromancy seems like the way to go.");
                this.textLineEn.Push("I think this one is empty. You can have it if you want.");
                this.choicesEn.Push("Thanks");
                this.scriptNPCDial.GetText(this.textLine, this.textLineEn);
                this.scriptNPCDial.GetChoices(this.choices, this.choicesEn, this.endOrJump);
                break;
            case 24:
                this.endOrJump.Push(true);
                this.textLine.Push("On dirait que son énergie est partie dans mon bâton...");
                this.textLine.Push("Amusant !");
                this.choices.Push("Heu... oui ? Si tu le dis...");
                this.textLineEn.Push("Looks like its energy has spread into my staff.");
                this.textLineEn.Push("Amusing!");
                this.choicesEn.Push("Huh, \'kay. If you say so...");
                this.scriptNPCDial.GetText(this.textLine, this.textLineEn);
                this.scriptNPCDial.GetChoices(this.choices, this.choicesEn, this.endOrJump);
                break;
        }
        // ClearArrays assigns new Array instances instead of emptying the old ones. The arrays
        // just handed to NPCDialog therefore keep their contents while this component starts the
        // next block from empty lists.
        this.ClearArrays();
    }

    /// <summary>
    /// Answers the choice made in the current block. Every case clears the arrays first. Each
    /// branch's condition matches the GetText test that decided whether that slot had text, so a
    /// picked text option always takes effect and a picked " " slot redisplays the block. An index
    /// with no branch, such as 4 in block 5, only clears the arrays and leaves the dialog as it is.
    /// </summary>
    public virtual void GetReply(int choixFait)
    {
        // GetReply does not call GetPlayer, so Switches and Inventaire must already be set by an
        // earlier GetText.
        switch (this.scriptNPCDial.blocDisplayed)
        {
            case 0:
                // Clearing before branching means a Jump's GetText always pushes into empty
                // arrays.
                this.ClearArrays();
                if (choixFait == 0)
                {
                    // The sorcererCabane switch is set here, on the first reply of the
                    // conversation, before moving to block 1.
                    this.Switches.AddSwitch("sorcererCabane");
                    this.Jump(1);
                }
                break;
            case 1:
                this.ClearArrays();
                if (choixFait == 0)
                    this.Jump(2);
                break;
            case 2:
                this.ClearArrays();
                if (choixFait == 0)
                    this.Jump(3);
                break;
            case 3:
                this.ClearArrays();
                if (choixFait == 0)
                    this.Jump(4);
                break;
            case 4:
                this.ClearArrays();
                // These ifs are not chained with else, but each tests a different choixFait value,
                // so at most one branch runs.
                if (choixFait == 0)
                    this.End(5);
                if (choixFait == 1 && !this.Switches.HasSwitch("cristal2") && !this.Switches.HasSwitch("[Quest]cristauxLac"))
                {
                    // The quest is registered before block 6 is displayed.
                    this.Switches.Quest("Add", "[Quest]cristauxLac");
                    this.Jump(6);
                }
                else
                {
                    // This is the exact complement of the test that showed the help text. Picking
                    // the " " slot rebuilds block 4 unchanged.
                    if (choixFait == 1 && (this.Switches.HasSwitch("cristal2") || this.Switches.HasSwitch("[Quest]cristauxLac")))
                        this.Jump(4);
                }
                break;
            case 5:
                this.ClearArrays();
                if (choixFait == 0)
                    this.End(5);
                // From the hub the help choice reaches block 6 without adding the quest here;
                // block 6's reply adds it.
                if (choixFait == 1 && !this.Switches.HasSwitch("cristal2") && !this.Switches.HasSwitch("[Quest]cristauxLac"))
                    this.Jump(6);
                else
                {
                    if (choixFait == 1 && (this.Switches.HasSwitch("cristal2") || this.Switches.HasSwitch("[Quest]cristauxLac")))
                        this.Jump(5);
                }
                // The mage conversation runs 7, 8, 9, 10, 15, 14, 16, 12, 13 and then ends. The
                // next-block numbers below are not sequential, so the order depends on each case's
                // Jump target.
                if (choixFait == 2)
                    this.Jump(7);
                // Crystals are open only while the quest is active and cristal2 is unset.
                // Otherwise the " " slot rebuilds the hub.
                if (choixFait == 3 && !this.Switches.HasSwitch("cristal2") && this.Switches.HasSwitch("[Quest]cristauxLac"))
                    this.Jump(17);
                else
                {
                    if (choixFait == 3 && (this.Switches.HasSwitch("cristal2") || !this.Switches.HasSwitch("[Quest]cristauxLac")))
                        this.Jump(5);
                }
                break;
            case 6:
                this.ClearArrays();
                if (choixFait == 0)
                {
                    // Quest "Add" is called here whichever route led into block 6, before the
                    // dialog closes back to block 5.
                    this.Switches.Quest("Add", "[Quest]cristauxLac");
                    this.End(5);
                }
                break;
            case 7:
                this.ClearArrays();
                if (choixFait == 0)
                    this.Jump(8);
                break;
            case 8:
                this.ClearArrays();
                if (choixFait == 0)
                    this.Jump(9);
                break;
            case 9:
                this.ClearArrays();
                if (choixFait == 0)
                    this.Jump(10);
                break;
            case 10:
                this.ClearArrays();
                // Block 10 continues at 15, not 11.
                if (choixFait == 0)
                    this.Jump(15);
                break;
            case 11:
                // Block 11 has no choices, so any reply only clears the arrays.
                this.ClearArrays();
                break;
            case 12:
                this.ClearArrays();
                if (choixFait == 0)
                    this.Jump(13);
                break;
            case 13:
                this.ClearArrays();
                if (choixFait == 0)
                    this.End(5);
                break;
            case 14:
                this.ClearArrays();
                if (choixFait == 0)
                    this.Jump(16);
                break;
            case 15:
                this.ClearArrays();
                if (choixFait == 0)
                    this.Jump(14);
                break;
            case 16:
                this.ClearArrays();
                if (choixFait == 0)
                    this.Jump(12);
                break;
            case 17:
                this.ClearArrays();
                if (choixFait == 0)
                    this.End(5);
                // Order per crystal: set the stage switch, remove one cristalGlow, then jump to
                // that stage's reaction block (18, 20 or 22). Example: with cristal0 set, cristal1
                // unset and two cristalGlow, choosing 2 adds cristal1, removes one item and jumps
                // to 20.
                if (choixFait == 1 && !this.Switches.HasSwitch("cristal0") && this.Inventaire.CountItems("cristalGlow") >= 1)
                {
                    this.Switches.AddSwitch("cristal0");
                    this.Inventaire.Remove("cristalGlow", 1);
                    this.Jump(18);
                }
                else
                {
                    // Complement of the slot 1 condition: picking the " " slot rebuilds block 17
                    // with the same state.
                    if (choixFait == 1 && (this.Switches.HasSwitch("cristal0") || this.Inventaire.CountItems("cristalGlow") < 1))
                        this.Jump(17);
                }
                if (choixFait == 2 && this.Switches.HasSwitch("cristal0") && !this.Switches.HasSwitch("cristal1") && this.Inventaire.CountItems("cristalGlow") >= 1)
                {
                    this.Switches.AddSwitch("cristal1");
                    this.Inventaire.Remove("cristalGlow", 1);
                    this.Jump(20);
                }
                else
                {
                    // Complement of the slot 2 condition, with the same redisplay of block 17.
                    if (choixFait == 2 && (!this.Switches.HasSwitch("cristal0") || this.Switches.HasSwitch("cristal1") || this.Inventaire.CountItems("cristalGlow") < 1))
                        this.Jump(17);
                }
                if (choixFait == 3 && this.Switches.HasSwitch("cristal0") && this.Switches.HasSwitch("cristal1") && !this.Switches.HasSwitch("cristal2") && this.Inventaire.CountItems("cristalGlow") >= 1)
                {
                    this.Switches.AddSwitch("cristal2");
                    this.Inventaire.Remove("cristalGlow", 1);
                    this.Jump(22);
                }
                else
                {
                    // Complement of the slot 3 condition, with the same redisplay of block 17.
                    if (choixFait == 3 && (!this.Switches.HasSwitch("cristal0") || !this.Switches.HasSwitch("cristal1") || this.Switches.HasSwitch("cristal2") || this.Inventaire.CountItems("cristalGlow") < 1))
                        this.Jump(17);
                }
                break;
            case 18:
                this.ClearArrays();
                if (choixFait == 0)
                    this.Jump(19);
                break;
            case 19:
                this.ClearArrays();
                if (choixFait == 0)
                    this.End(5);
                break;
            case 20:
                this.ClearArrays();
                if (choixFait == 0)
                    this.Jump(21);
                break;
            case 21:
                this.ClearArrays();
                if (choixFait == 0)
                    this.End(5);
                break;
            case 22:
                this.ClearArrays();
                if (choixFait == 0)
                    this.Jump(23);
                break;
            case 23:
                this.ClearArrays();
                if (choixFait == 0)
                {
                    // Block 23 finishes the quest and calls CreateChoice(0) on the InstantiateItem
                    // component of this object before moving on. If that component is missing, the
                    // cast yields null and the call throws.
                    this.Switches.Quest("Succeed", "[Quest]cristauxLac");
                    ((InstantiateItem)this.GetComponent(typeof(InstantiateItem))).CreateChoice(0);
                    this.Jump(24);
                }
                break;
            case 24:
                this.ClearArrays();
                if (choixFait == 0)
                    this.End(5);
                break;
        }
    }

    /// <summary>
    /// Replaces all five working arrays with new empty ones. Arrays already passed to NPCDialog are
    /// left untouched.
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
    /// blocDisplayed must be set before GetText, because GetText switches on it. The new block's
    /// text is built and sent to NPCDialog within this same call.
    /// </summary>
    public virtual void Jump(int nextHop)
    {
        this.scriptNPCDial.blocDisplayed = nextHop;
        this.GetText();
    }

    /// <summary>
    /// Hides the dialog, then stores nextHop as the block to show next and empties the working
    /// arrays. Every caller in this file passes 5, so each ended conversation resumes at the hub
    /// block.
    /// </summary>
    public virtual void End(int nextHop)
    {
        this.scriptNPCDial.Display(false);
        this.scriptNPCDial.blocDisplayed = nextHop;
        this.ClearArrays();
    }
}
