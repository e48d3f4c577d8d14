/*
 * Drives one NPC's branching conversation as numbered blocs. NPCDialog holds the current bloc in
 * blocDisplayed, and this component fills French and English line and choice arrays for that bloc
 * and hands them to NPCDialog. GetReply maps a bloc and a picked choice index to the next bloc:
 * Jump sets blocDisplayed and rebuilds the text at once, while End hides the dialog and leaves the
 * bloc to show next time. The five arrays are shared scratch state and are replaced after every
 * hand-off. Start must run before any dialogue call, since it caches NPCDialog and registers this
 * component as its sDialogue.
 */
using System;
using System.Linq;
using System.Runtime;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;
[UnityEngine.AddComponentMenu("Scripts/- Dialogues/SORCERER_Bucheron")]
[System.Serializable]
public class SORCERER_Bucheron : MonoBehaviour
{
    /// <summary>
    /// GetPlayer fills this and Inventaire from the Player object the first time GetText needs
    /// them, so both are null before that.
    /// </summary>
    private Switches Switches;
    private NPCDialog scriptNPCDial;
    private Emotions sEmotions;
    private NPC scriptNPC;
    private Stats sStats;
    private Inventory Inventaire;
    /// <summary>
    /// Each bloc pushes two entries into textLine (French) and two into textLineEn (English), and
    /// entries at the same index are the same line in both languages.
    /// </summary>
    private UnityScript.Lang.Array textLine = new UnityScript.Lang.Array();
    private UnityScript.Lang.Array textLineEn = new UnityScript.Lang.Array();
    private int choixFait;
    public int numberOfChoicesMax = 4;
    /// <summary>
    /// choices, choicesEn and endOrJump are parallel, with entry i describing choice i.
    /// endOrJump[i] is true in every bloc whose choice GetReply answers with End and false where it
    /// answers with Jump.
    /// </summary>
    private UnityScript.Lang.Array choices = new UnityScript.Lang.Array();
    private UnityScript.Lang.Array choicesEn = new UnityScript.Lang.Array();
    private UnityScript.Lang.Array endOrJump = new UnityScript.Lang.Array();
    /// <summary>
    /// This is created only in the editor, and Update treats a null value as the sign that Start
    /// has to run again.
    /// </summary>
    private UnityScript.Lang.Array arrRefresh;
    /// <summary>
    /// Caches this GameObject's NPCDialog, Emotions, NPC and Stats components and sets NPCDialog's
    /// sDialogue to this component. The registration needs an NPCDialog on the same GameObject.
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
        // In the editor, a null arrRefresh means Start has not set it since the field was last
        // lost, so Start runs again and re-caches the components. Outside the editor the test is
        // false and Update does nothing.
        if (UnityEngine.Application.isEditor && arrRefresh == null)
            Start();
    }
    /// <summary>
    /// Delayed form: it passes wait to Emotions.SetEmotion and hands the returned coroutine to
    /// StartCoroutine, so it runs over several frames on this component. Without an Emotions
    /// component it only prints a notice.
    /// </summary>
    public virtual void SetEmotion(float wait, string nameR, bool setAsDefault, float timeBeforeRevertR)
    {
        if (!sEmotions)
            UnityEngine.MonoBehaviour.print(name + " n'a pas de script Emotions.js");
        else
            StartCoroutine(sEmotions.SetEmotion(wait, nameR, setAsDefault, timeBeforeRevertR));
    }
    /// <summary>
    /// Immediate form: it calls Emotions.SetEmotion directly, with no coroutine and no wait. A
    /// missing Emotions component gives the same printed notice.
    /// </summary>
    public virtual void SetEmotion(string nameR, bool setAsDefault, float timeBeforeRevertR)
    {
        if (!sEmotions)
            UnityEngine.MonoBehaviour.print(name + " n'a pas de script Emotions.js");
        else
            sEmotions.SetEmotion(nameR, setAsDefault, timeBeforeRevertR);
    }
    /// <summary>
    /// Finds the object tagged Player and caches its Switches (looked up by type name string) and
    /// its Inventory.
    /// </summary>
    public virtual void GetPlayer()
    {
        UnityEngine.GameObject player = UnityEngine.GameObject.FindGameObjectWithTag("Player");
        Switches = (Switches)player.GetComponent("Switches");
        Inventaire = (Inventory)player.GetComponent(typeof(Inventory));
    }
    public virtual void GetText()
    {
        // The tag search runs only while one of the two references is missing, so it is skipped
        // once both are cached.
        if (!Switches || !Inventaire)
            GetPlayer();
        {
            // NPCDialog owns the bloc number. This method only reads it, and Jump and End are the
            // methods that write it.
            int bloc = scriptNPCDial.blocDisplayed;
            if (bloc == 0)
            {
                // Bloc 0 offers two choices, so it pushes two flags. Both are false because
                // GetReply answers both with Jump: choice 0 goes to bloc 1 and choice 1 goes
                // straight to bloc 3.
                endOrJump.Push(false);
                endOrJump.Push(false);
                textLine.Push("J'espère que tu ne comptais pas passer par-là.");
                textLine.Push("Ce ne sera pas possible avant un bon moment !");
                choices.Push("Que s'est-il passé ?");
                choices.Push("Combien de temps ?");
                textLineEn.Push("I hope you didn't plan to follow this path.");
                textLineEn.Push("It will not be possible for a long time!");
                choicesEn.Push("What happened?");
                choicesEn.Push("How long?");
                scriptNPCDial.GetText(textLine, textLineEn);
                scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);
            }
            else
            {
                // Blocs 1 to 5 each have one choice with a false flag. GetReply chains choice 0
                // through them as 1→2→3→4→5→6.
                if (bloc == 1)
                {
                    endOrJump.Push(false);
                    textLine.Push("Ben... L'arbre était debout, maintenant il est couché au milieu du passage...");
                    textLine.Push("Je suis sûre que tu peux le faire, allez, utilise tes deux neurones.");
                    choices.Push("Pfff... Pourquoi ça prend autant de temps je veux dire...");
                    textLineEn.Push("Well, the tree fell, now it's on the road...");
                    textLineEn.Push("I'm sure you can do it, come on, use your two brain cells.");
                    choicesEn.Push("*Sigh* Why is it taking so long, I mean...");
                    scriptNPCDial.GetText(textLine, textLineEn);
                    scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);
                }
                else
                {
                    if (bloc == 2)
                    {
                        endOrJump.Push(false);
                        textLine.Push("Ben, je dois couper les branches, puis m'attaquer au tronc...");
                        textLine.Push("En plus j'ai déjà pété une hache... Puis j'en ai marre alors je fais une pause...");
                        choices.Push("Et il faudra combien de temps pour tout dégager ?");
                        textLineEn.Push("I have to cut the branches, then the trunk...");
                        textLineEn.Push("And I broke an axe already... and I've had enough, so I'm taking a break...");
                        choicesEn.Push("How long will it take to clear the path?");
                        scriptNPCDial.GetText(textLine, textLineEn);
                        scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);
                    }
                    else
                    {
                        if (bloc == 3)
                        {
                            endOrJump.Push(false);
                            textLine.Push("Hmmm... A mon avis, le temps d'un donjon...");
                            textLine.Push("J'étais une aventurière quand j'étais jeune. Et puis...");
                            choices.Push("Si tu me parles de flèche dans le genoux...");
                            textLineEn.Push("The time to clear a dungeon I'd say...");
                            textLineEn.Push("I used to be an adventurer like you, then...");
                            choicesEn.Push("If you mention an arrow in the knee...");
                            scriptNPCDial.GetText(textLine, textLineEn);
                            scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);
                        }
                        else
                        {
                            if (bloc == 4)
                            {
                                endOrJump.Push(false);
                                textLine.Push("Hein ? Non pas du tout, j'ai trouvé un boulot de bûcheron.");
                                textLine.Push("Ça paye bien et puis c'est moins dangereux. Sauf dans le Bois Maudit du Trépas, évidemment.");
                                choices.Push("Evidemment...");
                                textLineEn.Push("What ? Far from it, I found a job as a woodcutter.");
                                textLineEn.Push("The pay is good and it's far less dangerous. Except in the Cursed Wood of Doom, of course.");
                                choicesEn.Push("Of course...");
                                scriptNPCDial.GetText(textLine, textLineEn);
                                scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);
                            }
                            else
                            {
                                if (bloc == 5)
                                {
                                    endOrJump.Push(false);
                                    textLine.Push("Bon bah écoute...");
                                    textLine.Push("Ça me fait plaisir de discuter un peu... mais le temps file !");
                                    choices.Push("Ouep, je te laisse travailler");
                                    textLineEn.Push("Okay, listen.");
                                    textLineEn.Push("It's nice to babble and all, but my time is precious so...");
                                    choicesEn.Push("Yep, I let you to your work");
                                    scriptNPCDial.GetText(textLine, textLineEn);
                                    scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);
                                }
                                else
                                {
                                    if (bloc == 6)
                                    {
                                        // From bloc 6 on, the single choice closes the dialog, so
                                        // its flag is true. GetReply answers it with End(7), which
                                        // makes bloc 7 the bloc current when the dialog is next
                                        // used.
                                        endOrJump.Push(true);
                                        textLine.Push("HEIN ?! Nan mais oh !");
                                        textLine.Push("Tu m'as pris du temps de pause là, donc je dois continuer à pauser.");
                                        choices.Push("Je vois, bon ben salut alors !");
                                        textLineEn.Push("WHAAAT?! Are you crazy?!");
                                        textLineEn.Push("You stole time from my break, I have to catch up with more break time! MORE!");
                                        choicesEn.Push("I see. Bye, then!");
                                        scriptNPCDial.GetText(textLine, textLineEn);
                                        scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);
                                    }
                                    else
                                    {
                                        if (bloc == 7)
                                        {
                                            endOrJump.Push(true);
                                            textLine.Push("Tss... tss...");
                                            textLine.Push("Pas le temps de parler, je suis en pause.");
                                            choices.Push("A plus tard !");
                                            textLineEn.Push("Tss... tss...");
                                            textLineEn.Push("No time to talk, I'm in the middle of taking a break.");
                                            choicesEn.Push("See you!");
                                            scriptNPCDial.GetText(textLine, textLineEn);
                                            scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);
                                        }
                                        else
                                        {
                                            if (bloc == 8)
                                            {
                                                // Bloc 8 also closes the dialog, and GetReply leaves
                                                // it at 8. No branch in this component moves to bloc
                                                // 8 or 9, so they appear only when blocDisplayed
                                                // already holds them.
                                                endOrJump.Push(true);
                                                textLine.Push("C'est bon, la voie est libre.");
                                                textLine.Push("Mais bon, t'as trouvé un autre chemin apparemment.");
                                                choices.Push("Celui-ci est plus pratique quand-même, et moins... parfumé");
                                                textLineEn.Push("Good, the way is clear.");
                                                textLineEn.Push("But hey, you found another way, apparently.");
                                                choicesEn.Push("This one is more convenient... and less fragrant");
                                                scriptNPCDial.GetText(textLine, textLineEn);
                                                scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);
                                            }
                                            else
                                            {
                                                if (bloc == 9)
                                                {
                                                    // Bloc 9 sends two empty lines plus empty choice and
                                                    // flag arrays, so NPCDialog receives a bloc with no
                                                    // choices.
                                                    textLine.Push(String.Empty);
                                                    textLine.Push(String.Empty);
                                                    textLineEn.Push(String.Empty);
                                                    textLineEn.Push(String.Empty);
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
                }
            }
        }
        // ClearArrays assigns new arrays rather than emptying the old ones. The instances just
        // passed to NPCDialog therefore keep their contents, and the next bloc starts from empty
        // fields. Without this step each bloc would append to the previous bloc's lines.
        ClearArrays();
    }
    /// <summary>
    /// Receives the index of the picked choice for the bloc still shown. Each matching bloc branch
    /// clears the arrays and then calls Jump or End. An index with no branch, such as 1 in bloc 1,
    /// leaves blocDisplayed unchanged.
    /// </summary>
    public virtual void GetReply(int choixFait)
    {
        {
            int bloc = scriptNPCDial.blocDisplayed;
            if (bloc == 0)
            {
                ClearArrays();
                // Example: picking choice 1 in bloc 0 skips blocs 1 and 2. It lands on bloc 3,
                // where Jump has GetText build that bloc's lines within this same call.
                if (choixFait == 0)
                    Jump(1);
                if (choixFait == 1)
                    Jump(3);
            }
            else
            {
                if (bloc == 1)
                {
                    ClearArrays();
                    if (choixFait == 0)
                        Jump(2);
                }
                else
                {
                    if (bloc == 2)
                    {
                        ClearArrays();
                        if (choixFait == 0)
                            Jump(3);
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
                                        // Blocs 6 and 7 both end on 7. After the talk passes bloc
                                        // 6, opening it again shows bloc 7, and bloc 7 then
                                        // returns to itself.
                                        if (choixFait == 0)
                                            End(7);
                                    }
                                    else
                                    {
                                        if (bloc == 7)
                                        {
                                            ClearArrays();
                                            if (choixFait == 0)
                                                End(7);
                                        }
                                        else
                                        {
                                            if (bloc == 8)
                                            {
                                                ClearArrays();
                                                if (choixFait == 0)
                                                    End(8);
                                            }
                                            else
                                            {
                                                // Bloc 9 has no choices, so only the arrays are
                                                // reset and blocDisplayed stays at 9.
                                                if (bloc == 9)
                                                    ClearArrays();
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
    }
    /// <summary>
    /// Replaces all five arrays with new empty ones. The old instances are not modified, so any
    /// holder of them keeps their entries.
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
    /// Moves within an open conversation. It sets the bloc and calls GetText at once, so the next
    /// bloc's lines and choices reach NPCDialog during the reply itself.
    /// </summary>
    public virtual void Jump(int nextHop)
    {
        scriptNPCDial.blocDisplayed = nextHop;
        GetText();
    }
    /// <summary>
    /// Closes the conversation. It hides the dialog through Display(false) and leaves blocDisplayed
    /// at nextHop for the next time the dialog is used. Unlike Jump, it builds no text.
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
