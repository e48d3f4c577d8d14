/*
 * Runs one branching NPC conversation as a table of numbered blocks. Each block holds two lines of
 * text and up to four reply choices, in French and English. Start registers this component with
 * the sibling NPCDialog as its sDialogue. GetText reads NPCDialog.blocDisplayed, fills five
 * parallel arrays for that block and hands them to NPCDialog. When a reply is picked, GetReply
 * reads the same blocDisplayed and calls Jump, which sets a new block and rebuilds the text at
 * once, or End, which hides the dialogue and stores the block the next conversation opens on.
 */
#pragma warning disable 109
using UnityEngine;
using System;
using UnityScript.Lang;
using UnityEngine.UI;

/// <summary>
/// Needs NPCDialog on the same GameObject from Start onward. Emotions, NPC, Stats and
/// InstantiateItem are looked up on that same object. Switches and Inventory are looked up on the
/// object tagged "Player".
/// </summary>
[Serializable]
[AddComponentMenu("Scripts/- Dialogues/SORCERER_jeuneDiscipleMyrne")]
public class SORCERER_jeuneDiscipleMyrne : MonoBehaviour
{
    /// <summary>
    /// Switches and Inventaire are read from the player object, not from this one, and are fetched
    /// lazily by GetPlayer rather than in Start.
    /// </summary>
    private Switches Switches;
    private NPCDialog scriptNPCDial;
    private Emotions sEmotions;
    private NPC scriptNPC;
    private Stats sStats;
    private Inventory Inventaire;
    /// <summary>
    /// textLine and textLineEn run in parallel: the entry at index i in the English array is the
    /// translation of index i in the French one. Every block pushes exactly two lines.
    /// </summary>
    private UnityScript.Lang.Array textLine = new UnityScript.Lang.Array();
    private UnityScript.Lang.Array textLineEn = new UnityScript.Lang.Array();
    private int choixFait;
    public int numberOfChoicesMax = 4;
    /// <summary>
    /// choices, choicesEn and endOrJump are parallel: one index is one reply option. GetReply
    /// receives that index as choixFait.
    /// </summary>
    private UnityScript.Lang.Array choices = new UnityScript.Lang.Array();
    private UnityScript.Lang.Array choicesEn = new UnityScript.Lang.Array();
    /// <summary>
    /// One flag per choice. In every block, true sits exactly on the choices GetReply answers with
    /// End, and false on those it answers with Jump. Block 4, for example, is false, false, false,
    /// true, and only its fourth choice calls End(1).
    /// </summary>
    private UnityScript.Lang.Array endOrJump = new UnityScript.Lang.Array();

    public virtual void Start()
    {
        scriptNPCDial = (NPCDialog)GetComponent(typeof(NPCDialog));
        sEmotions = (Emotions)GetComponent(typeof(Emotions));
        // Registers this object with NPCDialog as sDialogue before any text is requested.
        scriptNPCDial.sDialogue = this;
        scriptNPC = (NPC)GetComponent(typeof(NPC));
        sStats = (Stats)GetComponent(typeof(Stats));
        // arrRefresh gets a value only inside the editor and only here, so in the editor a null
        // arrRefresh means Start has not completed on this instance.
        if (Application.isEditor) arrRefresh = new UnityScript.Lang.Array();
    }

    private UnityScript.Lang.Array arrRefresh;

    public virtual void Update()
    {
        // Editor-only recovery: if the arrRefresh marker is null, Start runs again to recache the
        // components and re-register with NPCDialog. Outside the editor this check is skipped.
        if (Application.isEditor && arrRefresh == null) Start();
    }

    /// <summary>
    /// Passes the request on as a coroutine, so the emotion can begin after the wait delay without
    /// blocking this frame. Without an Emotions component it only prints a message naming this
    /// object.
    /// </summary>
    public virtual void SetEmotion(float wait, string nameR, bool setAsDefault, float timeBeforeRevertR)
    {
        if (!((bool)sEmotions))
        {
            print(Boo.Lang.Runtime.RuntimeServices.op_Addition(this.name, " n\'a pas de script Emotions.js"));
        }
        else
        {
            StartCoroutine(sEmotions.SetEmotion(wait, nameR, setAsDefault, timeBeforeRevertR));
        }
    }

    /// <summary>
    /// Same request without a delay: sEmotions.SetEmotion is called directly instead of being
    /// started as a coroutine. Without an Emotions component it prints the same message.
    /// </summary>
    public virtual void SetEmotion(string nameR, bool setAsDefault, float timeBeforeRevertR)
    {
        if (!((bool)sEmotions))
        {
            print(Boo.Lang.Runtime.RuntimeServices.op_Addition(this.name, " n\'a pas de script Emotions.js"));
        }
        else
        {
            sEmotions.SetEmotion(nameR, setAsDefault, timeBeforeRevertR);
        }
    }

    public virtual void GetPlayer()
    {
        // Precondition: an object tagged "Player" must exist when this runs, since its components
        // are read straight off the result.
        GameObject player = GameObject.FindGameObjectWithTag("Player");
        // Switches is fetched by component name string while Inventory is fetched by type. Both
        // casts need the found component to be of the named type.
        Switches = (Switches)player.GetComponent("Switches");
        Inventaire = (Inventory)player.GetComponent(typeof(Inventory));
    }

    public virtual void GetText()
    {
        // Loads the player references on first use. The same happens again if either cached
        // component has been destroyed or was never found.
        if (!((bool)Switches) || !((bool)Inventaire)) GetPlayer();

        // Chooses the block to build from NPCDialog's current block number. A number with no case
        // pushes nothing, and only the final ClearArrays runs.
        switch (scriptNPCDial.blocDisplayed)
        {
            case 0:
                // No Jump or End call in this class targets block 0, so this greeting appears only
                // while blocDisplayed still holds 0. Every End stores 1 or 14 instead.
                endOrJump.Push( false);
                textLine.Push( "* Il vous regarde, surpris de voir un étranger dans son petit village *");
                textLine.Push( "Bonsoir !");
                choices.Push( "Salut");
                textLineEn.Push( "*He looks at you, apparently surprised to see a stranger in his small village*");
                textLineEn.Push( "Hello!");
                choicesEn.Push( "Hey");
                scriptNPCDial.GetText(textLine, textLineEn);
                scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);
                break;

            case 1:
                // The first choice leaves the conversation, so it is flagged true; the other two
                // continue.
                endOrJump.Push( true);
                endOrJump.Push( false);
                endOrJump.Push( false);
                textLine.Push( "...");
                textLine.Push( "* Il attend sans rien dire *");
                choices.Push( "Bon... j\'y vais...");
                choices.Push( "C\'est quoi cette tenue ?");
                // Without the "[Quest]pretreBourgPif" switch, a single space is pushed as a
                // placeholder. The slot stays at index 2, so GetReply's index checks still line
                // up.
                if (Switches.HasSwitch("[Quest]pretreBourgPif")) choices.Push(
                                     "T\'es un religieux, tu pourrais p\'tet m\'aider");
                else choices.Push(
                        " ");
                textLineEn.Push(
                    "...");
                textLineEn.Push(
                    "*Waiting silently*");
                choicesEn.Push(
                    "Well, I have to go...");
                choicesEn.Push(
                    "Why are you wearing a robe?");
                // The English list takes the same switch test as the French one, so both lists
                // keep the same length and order.
                if (Switches.HasSwitch("[Quest]pretreBourgPif")) choicesEn.Push(
                                       "You\'re some kind of religious kid, aren't you? Maybe you could help me?");
                else choicesEn.Push(
                        " ");
                scriptNPCDial.GetText(textLine, textLineEn);
                scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);
                break;

            case 2:
                endOrJump.Push( false);
                endOrJump.Push( false);
                textLine.Push(
                    "Ben, c\'est une robe de Disciple du Myrne.");
                textLine.Push(
                    "Tu sors pas souvent toi !");
                choices.Push(
                    "Les Dix Slips du Myrne ?!");
                choices.Push(
                    "Oui bon bah ça va, pfff, les gosses...");
                textLineEn.Push(
                    "Well, it's a robe showing that I belong to the Myrne's Disciples.");
                textLineEn.Push(
                    "You don't go out often, do you?");
                choicesEn.Push(
                    "Myrne's Deceivers?!");
                choicesEn.Push(
                    "*Sigh* Kids...");
                scriptNPCDial.GetText(textLine, textLineEn);
                scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);
                break;

            case 3:
                endOrJump.Push( false);
                textLine.Push(
                    "Disciples...");
                textLine.Push(
                    "Tu devrais ouvrir des livres plus souvent...");
                choices.Push(
                    "Grmmbl...");
                textLineEn.Push(
                    "Disciples...");
                textLineEn.Push(
                    "You should open books more often...");
                choicesEn.Push(
                    "*Grunt*");
                scriptNPCDial.GetText(textLine, textLineEn);
                scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);
                break;

            case 4:
                // Block 4 is the question hub: blocks 5 to 7, 9 and 10 all lead back here through
                // Jump(4), and only the fourth choice ends the talk.
                endOrJump.Push( false);
                endOrJump.Push( false);
                endOrJump.Push( false);
                endOrJump.Push( true);
                textLine.Push(
                    "Heu...");
                textLine.Push(
                    "Oui ?");
                choices.Push(
                    "Où est-ce que je peux trouver le prêtre du village ?");
                choices.Push(
                    "Parle moi du prêtre de ce patelin");
                choices.Push(
                    "Tu sais quelque chose sur l\'Oeil du Myrne ?");
                choices.Push(
                    "Je m\'arrache...");
                textLineEn.Push(
                    "Huh?");
                textLineEn.Push(
                    "Yes?");
                choicesEn.Push(
                    "I'm looking for a priest, do you know where he is?");
                choicesEn.Push(
                    "What can you tell me about the priest that's living here?");
                choicesEn.Push(
                    "Do you know anything about the Myrne's Eye?");
                choicesEn.Push(
                    "I have to go");
                scriptNPCDial.GetText(textLine, textLineEn);
                scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);
                break;

            case 5:
                endOrJump.Push( false);
                textLine.Push(
                    "C\'est une Sainte Relique je crois.");
                textLine.Push(
                    "Mon papa dit que ce sont des histoires pour les enfants...");
                choices.Push(
                    "...");
                textLineEn.Push(
                    "It is a holy relic I believe.");
                textLineEn.Push(
                    "My father says those are bedtime stories.");
                choicesEn.Push(
                    "...");
                scriptNPCDial.GetText(textLine, textLineEn);
                scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);
                break;

            case 6:
                endOrJump.Push( false);
                textLine.Push(
                    "...");
                textLine.Push(
                    "....");
                choices.Push(
                    "...T\'as pas plus d\'infos, en fait...");
                textLineEn.Push(
                    "...");
                textLineEn.Push(
                    "....");
                choicesEn.Push(
                    "You don't know anything about it, do you...");
                scriptNPCDial.GetText(textLine, textLineEn);
                scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);
                break;

            case 7:
                endOrJump.Push( false);
                textLine.Push(
                    "...");
                textLine.Push(
                    "Non.");
                choices.Push(
                    "Hum... Ok... Question suivante je suppose...");
                textLineEn.Push(
                    ".....");
                textLineEn.Push(
                    "No.");
                choicesEn.Push(
                    "Well, next question I guess");
                scriptNPCDial.GetText(textLine, textLineEn);
                scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);
                break;

            case 8:
                // Block 8: the first choice ends the conversation, and the second is real only
                // once "egliseVillageVisitee" is set.
                endOrJump.Push( true);
                endOrJump.Push( false);
                textLine.Push(
                    "Ben... Heu...");
                textLine.Push(
                    "Il est pas dans la chapelle ?");
                choices.Push(
                    "Aucune idée, je vais aller voir !");
                // Same placeholder pattern: without "egliseVillageVisitee", index 1 holds a single
                // space.
                if (Switches.HasSwitch("egliseVillageVisitee")) choices.Push(
                                    "Tu crois pas que s\'il y était je l\'aurais vu ? Pfff !");
                else choices.Push(
                        " ");
                textLineEn.Push(
                    "Huh... Well...");
                textLineEn.Push(
                    "Isn't he in the chapel?");
                choicesEn.Push(
                    "No idea, I'll take a look!");
                if (Switches.HasSwitch("egliseVillageVisitee")) choicesEn.Push(
                                      "Don't you think I would have seen him if he was? * Sigh*");
                else choicesEn.Push(
                        " ");
                scriptNPCDial.GetText(textLine, textLineEn);
                scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);
                break;

            case 9:
                endOrJump.Push( false);
                textLine.Push(
                    "Heu... Oui... sûrement...");
                textLine.Push(
                    "Benn heu... Je sais pas alors.");
                choices.Push(
                    "Quelle perte de temps... Tu aurais pas des infos utiles un peu ?");
                textLineEn.Push(
                    "Erm... Yeah, probably.");
                textLineEn.Push(
                    "Then... huh... I don't know.");
                choicesEn.Push(
                    "What a waste of time. Do you know anything at all?");
                scriptNPCDial.GetText(textLine, textLineEn);
                scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);
                break;

            case 10:
                endOrJump.Push( false);
                textLine.Push(
                    "Heu... Il est très gentil... Parfois un peu bizarre...");
                textLine.Push(
                    "Il adore les puzzles ! Et puis, parfois il ~");
                choices.Push(
                    "Okay, c\'est bon, assez d\'infos inutiles à ce propos !");
                textLineEn.Push(
                    "Erm... He's very kind. Sometimes a little weird.");
                textLineEn.Push(
                    "He loves puzzles! And huh, sometimes he ~");
                choicesEn.Push(
                    "Yeah, yeah, enough pointless answers about him!"
                );
                scriptNPCDial.GetText(textLine, textLineEn);
                scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);
                break;

            case 11:
                endOrJump.Push( false);
                endOrJump.Push( false);
                textLine.Push(
                    "Hé !");
                textLine.Push(
                    "Tu cherchais le prêtre, non ?");
                // Block 11 shows exactly one real choice. Index 0 is filled only when
                // "discipleInterroge" is set and index 1 only when it is not, and the other slot
                // gets the space placeholder.
                if (Switches.HasSwitch("discipleInterroge")) choices.Push(
                                      "Oui mais c\'est bon, je l\'ai tr~");
                else choices.Push(
                        " ");
                if (!Switches.HasSwitch("discipleInterroge")) choices.Push(
                                     "Hein ?");
                else choices.Push(
                        " ");
                textLineEn.Push(
                    "Hey!");
                textLineEn.Push(
                    "You were looking for the priest, right?");
                if (Switches.HasSwitch("discipleInterroge")) choicesEn.Push(
                                        "Yes, but I'm good now, I found hi~");
                else choicesEn.Push(
                        " ");
                if (!Switches.HasSwitch("discipleInterroge")) choicesEn.Push(
                                      "Huh?");
                else choicesEn.Push(
                        " ");
                scriptNPCDial.GetText(textLine, textLineEn);
                scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);
                break;

            case 12:
            {
                endOrJump.Push( false);
                textLine.Push(
                    "J\'y pensais plus tout à l\'heure mais il est peut-être dans la grotte en fait !");
                textLine.Push(
                    "Il y va souvent pour méditer.");
                choices.Push(
                    "D\'accord");
                textLineEn.Push(
                    "I didn't think about it when you asked, but he might be in the cave!");
                textLineEn.Push(
                    "He often goes there to meditate.");
                choicesEn.Push(
                    "Good");
                scriptNPCDial.GetText(textLine, textLineEn);
                scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);
                break;
            }

            case 13:
            {
                // Block 13 has one choice, flagged true, because GetReply ends on it.
                endOrJump.Push( true);
                textLine.Push(
                    "Tiens, j\'ai un double de la clé.");
                textLine.Push(
                    "Il m\'y emmène parfois pour ~");
                choices.Push(
                    "Super ! J\'y vais, à plus tard !");
                textLineEn.Push(
                    "Here, I have a duplicate of the key.");
                textLineEn.Push(
                    "He sometimes takes me there to ~");
                choicesEn.Push(
                    "Great! Bye!");
                scriptNPCDial.GetText(textLine, textLineEn);
                scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);
                break;
            }

            case 14:
                // Block 14 also ends: GetReply calls End(14), so once reached, every later
                // conversation opens on block 14.
                endOrJump.Push( true);
                textLine.Push(
                    "Hé ! Ne dis rien pour la clé au fait.");
                textLine.Push(
                    "J\'ai pas le droit de parler de cette grotte.");
                choices.Push(
                    "Oui oui, pas de soucis");
                textLineEn.Push(
                    "Oh! Don't say anything about the key.");
                textLineEn.Push(
                    "I\'m not allowed to speak about that cave.");
                choicesEn.Push(
                    "Yeah, yeah, sure");
                scriptNPCDial.GetText(textLine, textLineEn);
                scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);
                break;

            case 15:
                // Block 15 leads into block 13 just as block 12 does, but with lines for the case
                // where "discipleInterroge" was never set.
                endOrJump.Push( false);
                textLine.Push(
                    "Je vous ai entendu en parler, toi et ce monsieur tout en noir.");
                textLine.Push(
                    "Je pense qu\'il est dans la grotte du village, il va souvent y méditer.");
                choices.Push(
                    "D\'accord");
                textLineEn.Push(
                    "I heard you talk about him. You and this man in black.");
                textLineEn.Push(
                    "I think he's in the village's cave. He often goes there to meditate.");
                choicesEn.Push(
                    "Right");
                scriptNPCDial.GetText(textLine, textLineEn);
                scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);
                break;
        }

        // By this point NPCDialog already holds the filled arrays. ClearArrays gives each field a
        // new array rather than emptying the old one, so the arrays passed over are not changed.
        ClearArrays();

    }

    /// <summary>
    /// Relies on Switches having been cached by an earlier GetText. The switch tests below read it
    /// without calling GetPlayer. A choixFait with no matching test only clears the arrays.
    /// </summary>
    public virtual void GetReply(int choixFait)
    {
        switch (scriptNPCDial.blocDisplayed)
        {
            case 0:
                // Every branch clears first, so the Jump that follows builds its block from empty
                // arrays.
                ClearArrays();
                if (choixFait == 0) Jump(1);
                break;

            case 1:
                ClearArrays();
                if (choixFait == 0) End(1);
                if (choixFait == 1) Jump(2);
                // Example: without "[Quest]pretreBourgPif", index 2 is the blank placeholder.
                // Picking it calls Jump(1), which redisplays block 1 unchanged. With the switch it
                // leads to the hub at block 4.
                if ((choixFait == 2 && Switches.HasSwitch("[Quest]pretreBourgPif"))) Jump(4);
                else if ((choixFait == 2 && !Switches.HasSwitch("[Quest]pretreBourgPif")))
                    Jump(1);
                break;

            case 2:
                ClearArrays();
                if (choixFait == 0) Jump(3);
                if (choixFait == 1) Jump(1);
                break;

            case 3:
                ClearArrays();
                if (choixFait == 0) Jump(1);
                break;

            case 4:
                ClearArrays();
                if (choixFait == 0)
                {
                    // The switch is added before jumping, so it stays set whatever is picked in
                    // block 8. Block 11 later reads it to choose between blocks 12 and 15.
                    Switches.AddSwitch("discipleInterroge");
                    Jump(8);
                }

                if (choixFait == 1) Jump(10);
                if (choixFait == 2) Jump(5);
                // End(1) makes the next conversation skip the greeting and reopen on block 1.
                if (choixFait == 3) End(1);
                break;

            case 5:
                ClearArrays();
                if (choixFait == 0) Jump(6);
                break;

            case 6:
                ClearArrays();
                if (choixFait == 0) Jump(7);
                break;

            case 7:
                ClearArrays();
                if (choixFait == 0) Jump(4);
                break;

            case 8:
                ClearArrays();
                if (choixFait == 0) End(1);
                // Example: with "egliseVillageVisitee" set, index 1 goes to block 9. Without it,
                // index 1 is the blank placeholder and Jump(8) redisplays block 8.
                if ((choixFait == 1 && Switches.HasSwitch("egliseVillageVisitee")))
                    Jump(9);
                else if ((choixFait == 1 &&
                          !Switches.HasSwitch("egliseVillageVisitee"))) Jump(8);
                break;

            case 9:
                ClearArrays();
                if (choixFait == 0) Jump(4);
                break;

            case 10:
                ClearArrays();
                if (choixFait == 0) Jump(4);
                break;

            case 11:
                ClearArrays();
                // Example: with "discipleInterroge" set, index 0 is the real choice and leads to
                // 12, and picking the blank index 1 redisplays 11. Without the switch, index 1
                // leads to 15 and the blank index 0 redisplays 11.
                if ((choixFait == 0 && Switches.HasSwitch("discipleInterroge")))
                    Jump(12);
                else if ((choixFait == 0 &&
                          !Switches.HasSwitch("discipleInterroge"))) Jump(11);
                if ((choixFait == 1 && !Switches.HasSwitch("discipleInterroge")))
                    Jump(15);
                else if ((choixFait == 1 && Switches.HasSwitch("discipleInterroge")))
                    Jump(11);
                break;

            case 12:
                ClearArrays();
                if (choixFait == 0) Jump(13);
                break;

            case 13:
                ClearArrays();
                if (choixFait == 0)
                {
                    ((InstantiateItem)GetComponent(typeof(InstantiateItem))).
                    CreateChoice(0);
                    // Closing with 14 means this block and its CreateChoice call are not reached
                    // again through GetReply, because block 14 only ends on itself.
                    End(14);
                }

                break;

            case 14:
                ClearArrays();
                // Ending with the same number keeps every later conversation on block 14.
                if (choixFait == 0) End(14);
                break;

            case 15:
                ClearArrays();
                // Both routes out of block 11 arrive at block 13, so the player gets there whether
                // or not "discipleInterroge" was set.
                if (choixFait == 0) Jump(13);
                break;
        }

    }

    public virtual void ClearArrays()
    {
        // Replaces all five arrays with new, empty ones. The old array objects are left as they
        // were, so any other holder of them keeps its contents.
        choices = new UnityScript.Lang.Array();
        choicesEn = new UnityScript.Lang.Array();
        endOrJump = new UnityScript.Lang.Array();
        textLine = new UnityScript.Lang.Array();
        textLineEn = new UnityScript.Lang.Array();
    }

    public virtual void Jump(int nextHop)
    {
        // The block number has to be stored before GetText runs, since GetText picks its case from
        // blocDisplayed.
        scriptNPCDial.blocDisplayed = nextHop;
        GetText();
    }

    public virtual void End(int nextHop)
    {
        // Hides the dialogue first. The stored block number is only used the next time GetText
        // runs, which opens the next conversation on that block.
        scriptNPCDial.Display(false);
        scriptNPCDial.blocDisplayed = nextHop;
        ClearArrays();
    }
}
