/*
 * Drives a two-language dialogue with an arena blacksmith who offers a paid repair and some
 * backstory. Start registers the component as the dialogue source of the sibling NPCDialog, whose
 * blocDisplayed field is the shared state that selects the current bloc. GetText builds the French
 * and English lines, the choices and the per-choice end flags for that bloc and hands them to
 * NPCDialog. GetReply then maps the picked choice index either to End, which closes the window and
 * resets the bloc, or to Jump, which sets the next bloc and calls GetText again.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
[AddComponentMenu("Scripts/- Dialogues/Arena_Forgeron")]
public class Arena_Forgeron : MonoBehaviour
{
    private Switches Switches;

    private NPCDialog scriptNPCDial;

    private Emotions sEmotions;

    private NPC scriptNPC;

    private Stats sStats;

    private Inventory Inventaire;

    /// <summary>
    /// French and English lines are kept in parallel arrays, filled in the same order so that index
    /// i of one matches index i of the other.
    /// </summary>
    private UnityScript.Lang.Array textLine = new UnityScript.Lang.Array();

    private UnityScript.Lang.Array textLineEn = new UnityScript.Lang.Array();

    private int choixFait;

    public int numberOfChoicesMax = 4;

    private UnityScript.Lang.Array choices = new UnityScript.Lang.Array();

    private UnityScript.Lang.Array choicesEn = new UnityScript.Lang.Array();

    /// <summary>
    /// One flag per choice, in choice order; in this file true marks the choices that GetReply
    /// answers with End, and false those it answers with Jump.
    /// </summary>
    private UnityScript.Lang.Array endOrJump = new UnityScript.Lang.Array();

    /// <summary>
    /// Only assigned by Start in the editor; Update takes a null value as the sign that Start has
    /// to run again.
    /// </summary>
    private UnityScript.Lang.Array arrRefresh;

    public virtual void Start()
    {
        scriptNPCDial = (NPCDialog)GetComponent(typeof(NPCDialog));
        sEmotions = (Emotions)GetComponent(typeof(Emotions));
        // Registers this component so NPCDialog can call GetText and GetReply on it; both of those
        // read scriptNPCDial, so Start must have run first.
        scriptNPCDial.sDialogue = this;
        scriptNPC = (NPC)GetComponent(typeof(NPC));
        sStats = (Stats)GetComponent(typeof(Stats));
        if (Application.isEditor)
            arrRefresh = new UnityScript.Lang.Array();
    }

    public virtual void Update()
    {
        // Re-running Start restores the component references whenever arrRefresh is null in the
        // editor; outside the editor this branch never fires.
        if (Application.isEditor && arrRefresh == null)
            Start();
    }

    /// <summary>
    /// The overload with a wait runs the Emotions routine as a coroutine, while the other calls it
    /// directly; both only print a message when no Emotions component is present.
    /// </summary>
    public virtual void SetEmotion(
        float wait, string nameR, bool setAsDefault, float timeBeforeRevertR)
    {
        if (!sEmotions)
            print(name + " n\'a pas de script Emotions.js");
        else
            StartCoroutine(sEmotions.SetEmotion(wait, nameR, setAsDefault, timeBeforeRevertR));
    }

    public virtual void SetEmotion(string nameR, bool setAsDefault, float timeBeforeRevertR)
    {
        if (!sEmotions)
            print(name + " n\'a pas de script Emotions.js");
        else
            sEmotions.SetEmotion(nameR, setAsDefault, timeBeforeRevertR);
    }

    public virtual void GetPlayer()
    {
        // Requires an object tagged Player that carries Switches and Inventory; the results are
        // cached in fields so later GetText calls skip the lookup.
        GameObject gameObject = GameObject.FindGameObjectWithTag("Player");
        Switches = (Switches)gameObject.GetComponent("Switches");
        Inventaire = (Inventory)gameObject.GetComponent(typeof(Inventory));
    }

    public virtual void GetText()
    {
        // Player components are fetched lazily, on the first GetText call or whenever one of them
        // has gone missing.
        if (!Switches || !Inventaire)
            GetPlayer();
        int blocDisplayed = scriptNPCDial.blocDisplayed;
        if (blocDisplayed == 0)
        {
            endOrJump.Push(true);
            endOrJump.Push(false);
            endOrJump.Push(false);
            textLine.Push("Je peux réparer tout ton équipement pour quelques pièces seulement !");
            textLine.Push("Armes y-compris !");
            choices.Push("Pas maintenant, merci");
            // With fewer than 2 gold the paid choice becomes a blank, which keeps the third choice
            // at index 2 so GetReply still matches it.
            if (Inventaire.HasGold(2))
                choices.Push("Bonne idée ! [Payer 2 pièces]");
            else
                choices.Push(" ");
            choices.Push("Qu\'est-ce que tu fais ici ?");
            textLineEn.Push("I can fix all your stuff for a few coins.");
            textLineEn.Push("Armor AND weapons!");
            choicesEn.Push("I don\'t need it right now");
            if (Inventaire.HasGold(2))
                choicesEn.Push("Good idea! [Pay 2 gold]");
            else
                choicesEn.Push(" ");
            choicesEn.Push("What are you doing here?");
            scriptNPCDial.GetText(textLine, textLineEn);
            scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);
        }
        else if (blocDisplayed == 1)
        {
            endOrJump.Push(true);
            textLine.Push("Et voilà ! Il est comme neuf !");
            textLine.Push("Enfin... Comme un truc neuf tout cabossé quoi...");
            choices.Push("Merci, je suppose...");
            textLineEn.Push("There you go! Everything is like new!");
            textLineEn.Push("Well... like new battered things anyway...");
            choicesEn.Push("Thanks, I guess");
            scriptNPCDial.GetText(textLine, textLineEn);
            scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);
        }
        else if (blocDisplayed == 2)
        {
            endOrJump.Push(false);
            textLine.Push("J\'ai eu quelques soucis avec la loi moi aussi.");
            textLine.Push(
                "Comme je suis pas très doué pour combattre, je purge ma peine comme forgeron.");
            choices.Push(
                "Tu veux dire que j\'étais pas obligé de me battre pour ma vie ?!");
            textLineEn.Push("I had some trouble with the law too.");
            textLineEn.Push(
                "Since I\'m not very good at fighting, I serve my sentence as the arena\'s blacksmith.");
            choicesEn.Push(
                "You mean I wasn\'t forced to fight for my life?!");
            scriptNPCDial.GetText(textLine, textLineEn);
            scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);
        }
        else if (blocDisplayed == 3)
        {
            endOrJump.Push(true);
            textLine.Push("Bien sûr que non.");
            textLine.Push(
                "On pouvait choisir une vocation à l\'arrière du formulaire d\'emprisonnement.");
            choices.Push
                ("Oh, le verso... oui... oui... ...zut");
            textLineEn.Push("Of course not.");
            textLineEn.Push(
                "One could choose a vocation at the back of the imprisonment form.");
            choicesEn.Push(
                "Oh right... the back... ...damn");
            scriptNPCDial.GetText(textLine, textLineEn);
            scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);
        }

        // Fresh instances replace the arrays already passed to NPCDialog rather than emptying
        // them, so the next bloc starts from empty arrays.
        ClearArrays();
    }

    public virtual void GetReply(int choixFait)
    {
        int blocDisplayed = scriptNPCDial.blocDisplayed;
        if (blocDisplayed == 0)
        {
            // Arrays are cleared before any Jump, because Jump calls GetText, which pushes onto
            // them.
            ClearArrays();
            if (choixFait == 0)
                End(0);
            // Gold is checked again at reply time instead of relying on the text that was shown.
            // With 1 gold, the blank choice at index 1 leads to Jump(0), which simply redisplays
            // the greeting. Repair happens before the 2 gold are taken.
            if (choixFait == 1 && Inventaire.HasGold(2))
            {
                Inventaire.RepairAll();
                Inventaire.LoseGold(2);
                Jump(1);
            }
            else if (choixFait == 1 && !Inventaire.HasGold(2))
                Jump(0);
            if (choixFait == 2)
                Jump(2);
        }
        else if (blocDisplayed == 1)
        {
            ClearArrays();
            if (choixFait == 0)
                End(0);
        }
        else if (blocDisplayed == 2)
        {
            ClearArrays();
            // Bloc 2 has a single choice, and it leads on to bloc 3 instead of ending.
            if (choixFait == 0)
                Jump(3);
        }
        else if (blocDisplayed == 3)
        {
            ClearArrays();
            if (choixFait == 0)
                End(0);
        }
    }

    public virtual void ClearArrays()
    {
        choices = new UnityScript.Lang.Array();
        choicesEn = new UnityScript.Lang.Array();
        endOrJump = new UnityScript.Lang.Array();
        textLine = new UnityScript.Lang.Array();
        textLineEn = new UnityScript.Lang.Array();
    }

    public virtual void Jump(int nextHop)
    {
        // Setting blocDisplayed before calling GetText is what makes GetText build the new bloc.
        scriptNPCDial.blocDisplayed = nextHop;
        GetText();
    }

    public virtual void End(int nextHop)
    {
        // Every End call here passes 0, so the next conversation opens again on the repair offer.
        scriptNPCDial.Display(false);
        scriptNPCDial.blocDisplayed = nextHop;
        ClearArrays();
    }
}
