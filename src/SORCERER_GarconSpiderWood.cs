/*
 * Runs a second NPC's conversation with the same bloc scheme: NPCDialog holds blocDisplayed,
 * GetText builds French and English lines and choices for it, and GetReply moves on with Jump or
 * closes with End. In blocs 0 and 2, the second choice depends on the player's Switches. It
 * carries quest text only while "[Quest]SpiderWood" is set and "[Quest]SpiderWood_ended" is not,
 * and it is a single-space placeholder otherwise. Finishing bloc 6 reports the quest through
 * Switches.Quest and uses a scene Trigger found by name. GetReply reads Switches, so GetText must
 * run first to fill it.
 */
using System;
using System.Runtime;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;
[UnityEngine.AddComponentMenu("Scripts/- Dialogues/SORCERER_GarconSpiderWood")]
[System.Serializable]
public class SORCERER_GarconSpiderWood : MonoBehaviour
{
    /// <summary>
    /// GetPlayer fills this during GetText. GetReply calls HasSwitch on it without a null test, so
    /// it relies on GetText having run for the bloc being answered.
    /// </summary>
    private Switches Switches;
    private NPCDialog scriptNPCDial;
    private Emotions sEmotions;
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
    /// One flag per choice. It is true where GetReply answers with End (bloc 1, bloc 2's first
    /// choice, bloc 6) and false where it answers with Jump.
    /// </summary>
    private UnityScript.Lang.Array endOrJump = new UnityScript.Lang.Array();
    private UnityScript.Lang.Array arrRefresh;
    /// <summary>
    /// Caches this GameObject's dialogue-related components and registers this component as
    /// NPCDialog's sDialogue. This needs an NPCDialog on the same GameObject.
    /// </summary>
    public virtual void Start()
    {
        scriptNPCDial = ((NPCDialog)GetComponent(typeof(NPCDialog)));
        sEmotions = ((Emotions)GetComponent(typeof(Emotions)));
        scriptNPCDial.sDialogue = this;
        scriptNPC = ((NPC)GetComponent(typeof(NPC)));
        sStats = ((Stats)GetComponent(typeof(Stats)));
        if (UnityEngine.Application.isEditor)
            arrRefresh = new UnityScript.Lang.Array();
    }
    public virtual void Update()
    {
        // In the editor only, a null arrRefresh makes Start run again to rebuild the cached
        // references.
        if (UnityEngine.Application.isEditor && arrRefresh == null)
            Start();
    }
    /// <summary>
    /// Delayed form: it runs the coroutine returned by Emotions.SetEmotion on this component, or
    /// prints a notice when there is no Emotions component.
    /// </summary>
    public virtual void SetEmotion(float wait, string nameR, bool setAsDefault, float timeBeforeRevertR)
    {
        if (!sEmotions)
            UnityEngine.MonoBehaviour.print(name + " n'a pas de script Emotions.js");
        else
            StartCoroutine(sEmotions.SetEmotion(wait, nameR, setAsDefault, timeBeforeRevertR));
    }
    /// <summary>
    /// Immediate form: it calls Emotions.SetEmotion directly, with no wait.
    /// </summary>
    public virtual void SetEmotion(string nameR, bool setAsDefault, float timeBeforeRevertR)
    {
        if (!sEmotions)
            UnityEngine.MonoBehaviour.print(name + " n'a pas de script Emotions.js");
        else
            sEmotions.SetEmotion(nameR, setAsDefault, timeBeforeRevertR);
    }
    public virtual void GetPlayer()
    {
        UnityEngine.GameObject player = UnityEngine.GameObject.FindGameObjectWithTag("Player");
        Switches = (Switches)player.GetComponent("Switches");
        Inventaire = (Inventory)player.GetComponent(typeof(Inventory));
    }
    public virtual void GetText()
    {
        // Both player components must be cached before the quest tests in blocs 0 and 2 call
        // Switches.HasSwitch.
        if (!Switches || !Inventaire)
            GetPlayer();
        {
            int bloc = scriptNPCDial.blocDisplayed;
            if (bloc == 0)
            {
                endOrJump.Push(false);
                endOrJump.Push(false);
                textLine.Push("AHHHH !");
                textLine.Push("Tu m\'as fait peur ! Ce bois est horrible !");
                choices.Push("C\'est clair !");
                // The quest counts as active when the start switch is set and the ended switch is
                // not. Only then does choice 1 get its real line.
                if (Switches.HasSwitch("[Quest]SpiderWood") && !Switches.HasSwitch("[Quest]SpiderWood_ended"))
                    choices.Push("Ah, tu dois être le gars dont cette fille m\'a parlé");
                else
                    choices.Push(" ");
                textLineEn.Push("WHAAAA!");
                textLineEn.Push("You scared me! These woods are horrible!");
                choicesEn.Push("Sure thing!");
                // The English choice repeats the same test, so both language arrays have equal
                // length and the same meaning per index.
                if (Switches.HasSwitch("[Quest]SpiderWood") && !Switches.HasSwitch("[Quest]SpiderWood_ended"))
                    choicesEn.Push("You must be the guy that girl talked me about");
                else
                    choicesEn.Push(" ");
                scriptNPCDial.GetText(textLine, textLineEn);
                scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);
            }
            else
            {
                if (bloc == 1)
                {
                    // Only choice 0 of bloc 0 leads here. Its single choice ends the talk with
                    // End(2), which makes bloc 2 the bloc shown from then on.
                    endOrJump.Push(true);
                    textLine.Push("Heureusement que j\'ai trouvé cette maison où m\'abriter.");
                    textLine.Push("Ces araignées... Brrr... !");
                    choices.Push("Ouais, faut que je retourne dans ce bois en plus !");
                    textLineEn.Push("I\'m glad I found this house, it seems to be a good shelter.");
                    textLineEn.Push("All those spiders... *Shivers*");
                    choicesEn.Push("Yep... and I have to go back there...");
                    scriptNPCDial.GetText(textLine, textLineEn);
                    scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);
                }
                else
                {
                    if (bloc == 2)
                    {
                        // Two flags: choice 0 closes the dialog (true), and choice 1 continues
                        // (false), whether it leads to bloc 3 or back to bloc 2.
                        endOrJump.Push(true);
                        endOrJump.Push(false);
                        textLine.Push("Ah, c\'est toi.");
                        textLine.Push("T\'es venu t\'abriter contre les araignées ?");
                        choices.Push("Je ne fais que passer");
                        if (Switches.HasSwitch("[Quest]SpiderWood") && !Switches.HasSwitch("[Quest]SpiderWood_ended"))
                            choices.Push("J\'ai parlé à ton amie à l\'entrée du bois");
                        else
                            choices.Push(" ");
                        textLineEn.Push("Oh, it\'s you again.");
                        textLineEn.Push("It\'s good to have a shelter against those spiders.");
                        choicesEn.Push("Actually, I\'m leaving");
                        if (Switches.HasSwitch("[Quest]SpiderWood") && !Switches.HasSwitch("[Quest]SpiderWood_ended"))
                            choicesEn.Push("I spoke with your friend in the woods");
                        else
                            choicesEn.Push(" ");
                        scriptNPCDial.GetText(textLine, textLineEn);
                        scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);
                    }
                    else
                    {
                        if (bloc == 3)
                        {
                            // Blocs 3 to 5 each have one continuing choice, and GetReply chains
                            // them as 3→4→5→6.
                            endOrJump.Push(false);
                            textLine.Push("Anthée ? Cette cinglée ?!");
                            textLine.Push("Elle m\'avait parlé d\'un bois sympa où faire du camping ! UN ENDROIT SYMPA !!!");
                            choices.Push("Heu, j\'imagine que si on oublie les araignées tueuses...");
                            textLineEn.Push("Anthea?  She\'s nut!");
                            textLineEn.Push("She told me about this nice place! Good for camping, she said! WHAT A NICE PLACE!!!");
                            choicesEn.Push("Well, I guess if we don\'t take the killing spiders in account...");
                            scriptNPCDial.GetText(textLine, textLineEn);
                            scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);
                        }
                        else
                        {
                            if (bloc == 4)
                            {
                                endOrJump.Push(false);
                                textLine.Push("...");
                                textLine.Push("....");
                                choices.Push("...les arbres morts, les piqures d\'insectes,...");
                                textLineEn.Push("...");
                                textLineEn.Push("....");
                                choicesEn.Push("...nor the dead trees, insects bites...");
                                scriptNPCDial.GetText(textLine, textLineEn);
                                scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);
                            }
                            else
                            {
                                if (bloc == 5)
                                {
                                    endOrJump.Push(false);
                                    textLine.Push("....");
                                    textLine.Push("...");
                                    choices.Push("...le moisi et les bruits étranges, c\'est un bois sympa");
                                    textLineEn.Push("....");
                                    textLineEn.Push("...");
                                    choicesEn.Push("...moistures and strange sounds, it is a nice place");
                                    scriptNPCDial.GetText(textLine, textLineEn);
                                    scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);
                                }
                                else
                                {
                                    if (bloc == 6)
                                    {
                                        // Bloc 6's only choice ends the talk. GetReply also
                                        // reports the quest and uses the trigger before closing.
                                        endOrJump.Push(true);
                                        textLine.Push("Tu peux dire à Anthée que je ne reviendrai pas en tout cas.");
                                        textLine.Push("Je vais rester ici jusqu\'à trouver le courage de m\'enfuir de ce maudis bois !");
                                        choices.Push("D\'accord, je lui dirai...");
                                        textLineEn.Push("You can tell Anthea that I\'m not coming back.");
                                        textLineEn.Push("I\'ll stay here until I find the courage to flee those damn woods!");
                                        choicesEn.Push("Alright, I\'ll tell her");
                                        scriptNPCDial.GetText(textLine, textLineEn);
                                        scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        // New arrays replace the ones just passed, so the instances NPCDialog received keep their
        // entries and the next bloc starts empty.
        ClearArrays();
    }
    /// <summary>
    /// Routes the picked index for the bloc still shown. Each matching bloc branch clears the
    /// arrays before calling Jump or End.
    /// </summary>
    public virtual void GetReply(int choixFait)
    {
        {
            int bloc = scriptNPCDial.blocDisplayed;
            if (bloc == 0)
            {
                ClearArrays();
                if (choixFait == 0)
                    Jump(1);
                // Example: with the quest active, choice 1 goes to bloc 3. With it inactive or
                // ended, the blank choice falls to the else branch and Jump(0) rebuilds bloc 0, so
                // nothing advances.
                if (choixFait == 1 && Switches.HasSwitch("[Quest]SpiderWood") && !Switches.HasSwitch("[Quest]SpiderWood_ended"))
                    Jump(3);
                else
                {
                    if (choixFait == 1)
                    {
                        if (!Switches.HasSwitch("[Quest]SpiderWood") || Switches.HasSwitch("[Quest]SpiderWood_ended"))
                            Jump(0);
                    }
                }
            }
            else
            {
                if (bloc == 1)
                {
                    ClearArrays();
                    if (choixFait == 0)
                        End(2);
                }
                else
                {
                    if (bloc == 2)
                    {
                        ClearArrays();
                        if (choixFait == 0)
                            End(2);
                        // Same quest test as in bloc 0: an active quest leads to bloc 3, and
                        // otherwise the blank choice rebuilds bloc 2. With choice 0, End(2) has
                        // already run and neither test matches.
                        if (choixFait == 1 && Switches.HasSwitch("[Quest]SpiderWood") && !Switches.HasSwitch("[Quest]SpiderWood_ended"))
                            Jump(3);
                        else
                        {
                            if (choixFait == 1)
                            {
                                if (!Switches.HasSwitch("[Quest]SpiderWood") || Switches.HasSwitch("[Quest]SpiderWood_ended"))
                                    Jump(2);
                            }
                        }
                    }
                    else
                    {
                        if (bloc == 3)
                        {
                            ClearArrays();
                            if (choixFait == 0)
                                Jump(4);
                        }
                        else
                        {
                            if (bloc == 4)
                            {
                                ClearArrays();
                                if (choixFait == 0)
                                    Jump(5);
                            }
                            else
                            {
                                if (bloc == 5)
                                {
                                    ClearArrays();
                                    if (choixFait == 0)
                                        Jump(6);
                                }
                                else
                                {
                                    if (bloc == 6)
                                    {
                                        ClearArrays();
                                        if (choixFait == 0)
                                        {
                                            // The quest is reported and the trigger is used with
                                            // false before End closes the dialog at bloc 2.
                                            // GameObject.Find returns only active objects, so this
                                            // needs an active object with that exact name that
                                            // carries a Trigger.
                                            Switches.Quest("Succeed", "[Quest]SpiderWood");
                                            ((Trigger)UnityEngine.GameObject.Find("TriggerBox_QuestSpiderWood").GetComponent(typeof(Trigger))).Use(false);
                                            End(2);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
    }
    /// <summary>
    /// Replaces all five arrays with new empty instances and leaves the old ones untouched.
    /// </summary>
    public virtual void ClearArrays()
    {
        choices = new UnityScript.Lang.Array();
        choicesEn = new UnityScript.Lang.Array();
        endOrJump = new UnityScript.Lang.Array();
        textLine = new UnityScript.Lang.Array();
        textLineEn = new UnityScript.Lang.Array();
    }
    /// <summary>
    /// Sets the bloc and calls GetText immediately, so the next bloc is built within the reply.
    /// </summary>
    public virtual void Jump(int nextHop)
    {
        scriptNPCDial.blocDisplayed = nextHop;
        GetText();
    }
    /// <summary>
    /// Hides the dialog and leaves blocDisplayed at nextHop for the next time the dialog is used.
    /// It builds no text.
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
