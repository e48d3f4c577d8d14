/*
 * Runs one NPC's branching conversation as numbered blocks. GetText builds the current block:
 * French and English lines, the choice labels, and one end-or-jump flag per choice. It hands them
 * to the NPCDialog component on the same object. GetReply takes the index of the picked choice and
 * reads the same block number. It then either calls Jump, which rebuilds the next block at once,
 * or End, which hides the dialog and stores the block that opens the next talk. Progress is kept
 * in NPCDialog.blocDisplayed and in the player's Switches, whose flags unlock choices in GetText
 * and are tested again in GetReply so the indices line up.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityScript.Lang;
using System;
using Boo.Lang;


[Serializable]
[AddComponentMenu("Scripts/- Dialogues/SORCERER_GardeCamp")]
public class SORCERER_GardeCamp : MonoBehaviour
{
        /// <summary>
        /// The player's Switches component, read with HasSwitch and written with AddSwitch and
        /// Quest. It is filled by GetPlayer, not by Start, so it stays null until the first
        /// GetText.
        /// </summary>
        private Switches Switches;
        /// <summary>
        /// The NPCDialog on this same object. It owns blocDisplayed, the block number that both
        /// GetText and GetReply switch on, and it receives every array built here.
        /// </summary>
        private NPCDialog scriptNPCDial;
        /// <summary>
        /// May be null when the object has no Emotions component; both SetEmotion overloads check
        /// for that before using it.
        /// </summary>
        private Emotions sEmotions;
        private NPC scriptNPC;
        private Stats sStats;
        /// <summary>
        /// The player's Inventory. Like Switches, it is filled lazily by GetPlayer; blocks 18 and
        /// 23 read and change it.
        /// </summary>
        private Inventory Inventaire;
        /// <summary>
        /// Per-block buffers: French goes in textLine and choices, English in the En twins. The
        /// English lists are always pushed in the same order as the French ones, so entry i of one
        /// matches entry i of the other.
        /// </summary>
        private UnityScript.Lang.Array textLine = new UnityScript.Lang.Array();
        private UnityScript.Lang.Array textLineEn = new UnityScript.Lang.Array();
        private int choixFait;
        public int numberOfChoicesMax = 4;
        private UnityScript.Lang.Array choices = new UnityScript.Lang.Array();
        private UnityScript.Lang.Array choicesEn = new UnityScript.Lang.Array();
        /// <summary>
        /// One bool per pushed choice, in choice order; true marks a choice whose GetReply branch
        /// ends the talk. Example: block 4 pushes true, false because choice 0 leads to End(4) and
        /// choice 1 to Jump(5).
        /// </summary>
        private UnityScript.Lang.Array endOrJump = new UnityScript.Lang.Array();
        /// <summary>
        /// Used only as a marker. Start creates it in the editor, and Update treats null as the
        /// sign that Start must run again.
        /// </summary>
        private UnityScript.Lang.Array arrRefresh;

        /// <summary>
        /// Looks up components on this GameObject and hands NPCDialog a reference to this script
        /// through sDialogue. NPCDialog must be present, since its field is written right after the
        /// lookup. The player components are not fetched here.
        /// </summary>
        public virtual void Start()
        {
            scriptNPCDial = (NPCDialog)GetComponent(typeof(NPCDialog));
            sEmotions = (Emotions)GetComponent(typeof(Emotions));
            scriptNPCDial.sDialogue = this;
            scriptNPC = (NPC)GetComponent(typeof(NPC));
            sStats = (Stats)GetComponent(typeof(Stats));
            // In a build arrRefresh stays null, but Update also checks isEditor, so the re-run
            // path exists only in the editor.
            if (Application.isEditor)
            {
                arrRefresh = new UnityScript.Lang.Array();
            }
        }

        public virtual void Update()
        {
            // Whenever arrRefresh is null in the editor, Start runs again to redo the lookups and
            // re-register with NPCDialog. Start sets arrRefresh, so this repeats only after the
            // field is null again.
            if (Application.isEditor && arrRefresh == null)
            {
                Start();
            }
        }

        /// <summary>
        /// Delayed overload: passes wait and the other arguments unchanged to Emotions.SetEmotion
        /// and runs it as a coroutine on this MonoBehaviour, so the call returns before the emotion
        /// is applied.
        /// </summary>
        public virtual void SetEmotion(float wait, string nameR, bool setAsDefault, float timeBeforeRevertR)
        {
            // Unity's bool conversion is false for a missing or destroyed component, so an NPC
            // without Emotions only prints a console message instead of throwing.
            if (!((bool)sEmotions))
            {
                print(name + " n'a pas de script Emotions.js");
            }
            else
            {
                StartCoroutine(sEmotions.SetEmotion(wait, nameR, setAsDefault, timeBeforeRevertR));
            }
        }

        /// <summary>
        /// Immediate overload: calls Emotions.SetEmotion directly. The blocks below use it with
        /// setAsDefault false and a revert time of 3.
        /// </summary>
        public virtual void SetEmotion(string nameR, bool setAsDefault, float timeBeforeRevertR)
        {
            if (!((bool)sEmotions))
            {
                print(name + " n'a pas de script Emotions.js");
            }
            else
            {
                sEmotions.SetEmotion(nameR, setAsDefault, timeBeforeRevertR);
            }
        }

        /// <summary>
        /// Needs a GameObject tagged Player. FindGameObjectWithTag returns null when none exists,
        /// and the GetComponent call would then throw. Switches is looked up by its type name as a
        /// string, Inventory by Type.
        /// </summary>
        public virtual void GetPlayer()
        {
            GameObject go = GameObject.FindGameObjectWithTag("Player");            this.Switches = (Switches)go.GetComponent("Switches");
            Inventaire = (Inventory)go.GetComponent(typeof(Inventory));
        }

        /// <summary>
        /// Builds block scriptNPCDial.blocDisplayed. It pushes flags, lines and choices, passes
        /// them to NPCDialog, then clears the buffers. A block number with no case pushes nothing
        /// and calls nothing on NPCDialog.
        /// </summary>
        public virtual void GetText()
        {
            // Lazy player lookup. GetReply does not repeat it, so its uses of Switches and
            // Inventaire rely on an earlier GetText having filled them.
            if (!((bool)this.Switches) || !((bool)Inventaire))
            {
                GetPlayer();
            }          
            switch (scriptNPCDial.blocDisplayed)
            {
            //BLOC 0
            case 0:

                // Entry block. One false flag for the single choice, whose reply goes to block 1.
                // SetEmotion fires as soon as this case runs, before NPCDialog is handed the text.
                endOrJump.Push(false);
                textLine.Push("POUAH !");
                SetEmotion("angry", false, 3);
                textLine.Push("Vous venez des égouts ou quoi ?!");
                choices.Push("Ben oui, pourquoi ?");
                textLineEn.Push("ERK!");
                SetEmotion("angry", false, 3);
                textLineEn.Push("Did you came from the sewers? You smell like a dead rat!");
                choicesEn.Push("Well, yes. Why?");

                    // These calls pass the arrays themselves. ClearArrays later puts in new arrays
                    // instead of emptying these, so whatever NPCDialog keeps from them is left as
                    // it is.
                    scriptNPCDial.GetText(textLine, textLineEn);
                    scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);
                break;
            //BLOC 1
            case 1:

                // The single reply sets the angry emotion again in GetReply before Jump(2), so the
                // next block opens with that emotion.
                endOrJump.Push(false);
                textLine.Push("* Il vous regarde comme si vous étiez un ahuri puis se pince le nez *");
                textLine.Push("Bon, au moins je sais que t'es pas un de ces ninjas qui tentent d'assassiner les gens du camp.");
                choices.Push("Qu'est-ce que c'est que cette histoire de ninjas ?");
                textLineEn.Push("*He looks at you like you're some kind of fool*");
                textLineEn.Push("Well, at least I'm sure you're not one of those ninjas trying to kill everybody in this camp.");
                choicesEn.Push("Ninjas?! What are you rambling about?");

                    scriptNPCDial.GetText(textLine, textLineEn);
                    scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);
                break;
            //BLOC 2
            case 2:
                endOrJump.Push(false);
                textLine.Push("Chuuut ! Pas si fort ! Tu vas affoler les gens du campement !");
                textLine.Push("* Il se met à parler très fort * OUI OUI, TOUT VA TRÈS BIEN, EN EFFET !");
                choices.Push("Je pourrais peut-être vous aider ?");
                textLineEn.Push("Shush! Not so loud! People will start to panick!");
                textLineEn.Push("*Loudly* YES! EVERYTHING IS ALRIGHT, INDEED!");
                choicesEn.Push("Maybe I could help?");

                    scriptNPCDial.GetText(textLine, textLineEn);
                    scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);
                break;
            //BLOC 3
            case 3:
                // The only choice ends the talk. GetReply adds the [Quest]Ninjas quest and calls
                // End(4), so the next conversation opens at block 4 instead of replaying blocks 0
                // to 3.
                endOrJump.Push(true);
                textLine.Push("* Il vous jauge du regard, toujours dégoûté par votre odeur *");
                textLine.Push("Franchement, non. Tu vas juste aller te faire tuer toi aussi.");
                choices.Push("Mais... !");
                textLineEn.Push("*He looks at you from head to toes, disgusted by your smell*");
                textLineEn.Push("Honestly, no. You'll just end up dead too.");
                choicesEn.Push("But!");

                    scriptNPCDial.GetText(textLine, textLineEn);
                    scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);
                break;
            //BLOC 4
            case 4:
                // Re-entry point after block 3. Choice 0 ends with End(4) again, which keeps 4 as
                // the opening block; choice 1 goes on to block 5.
                endOrJump.Push(true);
                endOrJump.Push(false);
                textLine.Push("Fais gaffe à toi si tu te promènes seul dans les bois.");
                textLine.Push("* Il regarde autour de lui et s'assure que personne n'écoute * \"Ils\" pourraient t'avoir.");
                choices.Push("Heu, oui, je ferai attention");
                choices.Push("J'y crois pas trop à cette histoire");
                textLineEn.Push("Be careful if you wander alone in the woods.");
                textLineEn.Push("*He looks all around him to be sure nobody's listening* \"They\" could get you.");
                choicesEn.Push("I'll take care, thanks");
                choicesEn.Push("I don't believe your story");

                    scriptNPCDial.GetText(textLine, textLineEn);
                    scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);
                break;
            //BLOC 5
            case 5:
                // The four choices lead to blocks 6, 8 and 9 and to End(4); only the last is
                // flagged true. Picking index 1 also adds the buissonPeuventEtreEtudies switch
                // before Jump(8).
                endOrJump.Push(false);
                endOrJump.Push(false);
                endOrJump.Push(false);
                endOrJump.Push(true);
                textLine.Push("Ah oui ?! Ben va dire ça au petit Timmy !");
                textLine.Push("Puis je vois bien les buissons se déplacer quand personne ne regarde, puis y'a la preuve matérielle !");
                choices.Push("Timmy ?");
                choices.Push("Les buissons se déplacent ?");
                choices.Push("Une preuve ?");
                choices.Push("Bon, laissez tomber");
                textLineEn.Push("Oh yeah?! Why don't you go tell that to the little Timmy!");
                textLineEn.Push("And I can see those bushes moving when nobody's looking... I also got that physical evidence!");
                choicesEn.Push("Timmy?");
                choicesEn.Push("The bushes are moving?");
                choicesEn.Push("A proof?");
                choicesEn.Push("Well, maybe you're right, bye");

                    scriptNPCDial.GetText(textLine, textLineEn);
                    scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);
                break;
            //BLOC 6
            case 6:
                // Reached from block 5 and from block 12's second choice, so this story can be
                // replayed from the hub. The reply adds a switch, then goes to block 7.
                endOrJump.Push(false);
                textLine.Push("Ouep. Il est parti chercher du bois l'autre soir...");
                textLine.Push("Jamais revenu.");
                choices.Push("Vous l'avez cherché ? Je demande parce que parf~");
                textLineEn.Push("Yes. He went looking for some firewood the other night...");
                textLineEn.Push("Never came back.");
                choicesEn.Push("Did you search for him? I'm just asking because someti~");

                    scriptNPCDial.GetText(textLine, textLineEn);
                    scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);
                break;
            //BLOC 7
            case 7:
                // The reply goes to block 11, the hub, which every story thread here returns to.
                endOrJump.Push(false);
                textLine.Push("Ben oui, oui, on a réellement cherché. On a rien trouvé.");
                textLine.Push("Même pas de corps, ce qui prouve bien que ce sont des pros de ninjas qui ont fait le coup.");
                choices.Push("Moui...");
                textLineEn.Push("Of course we did, for real. We found nothing.");
                textLineEn.Push("Not even a corpse, which proves some masterful ninjas did it!");
                choicesEn.Push("Meh");

                    scriptNPCDial.GetText(textLine, textLineEn);
                    scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);
                break;
            //BLOC 8
            case 8:
                // Reached from block 5 and from block 15's second choice. The reply adds
                // buissonPeuventEtreEtudies again before going to the hub; adding it more than
                // once is left to Switches.
                endOrJump.Push(false);
                textLine.Push("Je l'ai vu de mes yeux vu, un buisson, la nuit, qui bougeait.");
                textLine.Push("Et avant que tu me parles d'animaux sauvage, je l'entendais marmonner.");
                choices.Push("Hmmm... Flippant");
                textLineEn.Push("Saw it myself! A moving bush.");
                textLineEn.Push("I know what you're thinking but it was no animal, I heard him mumbling.");
                choicesEn.Push("Ooh, scary!");

                    scriptNPCDial.GetText(textLine, textLineEn);
                    scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);
                break;
            //BLOC 9
            case 9:
                // Reached from block 5 and from block 18's second choice; the run continues to
                // block 10 and then to the hub.
                endOrJump.Push(false);
                textLine.Push("Oui ! * Il sort fièrement un bandana de sa poche *");
                textLine.Push("TADAAA!");
                choices.Push("Quel rapport avec les ninjas ?");
                textLineEn.Push("Yes! *He proudly takes a bandana out of his pocket*");
                textLineEn.Push("TADAAA!");
                choicesEn.Push("What's the connection with ninjas?");

                    scriptNPCDial.GetText(textLine, textLineEn);
                    scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);
                break;
            //BLOC 10
            case 10:
                endOrJump.Push(false);
                textLine.Push("Ben... Ils en portent des bandanas.");
                textLine.Push("A part eux et les amateurs d'art contemporain, je ne vois pas qui d'autre.");
                choices.Push("Le Myrne ait pitié de nous si ça vient de ces derniers");
                textLineEn.Push("Well, they're wearing bandanas.");
                textLineEn.Push("Aside from them and amateurs of contemporary art, I don't see anyone else.");
                choicesEn.Push("The Myrne have mercy on us. Let it not be the latter");

                    scriptNPCDial.GetText(textLine, textLineEn);
                    scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);
                break;
            //BLOC 11
            case 11:
                // Hub. Choice 0 calls End(11), so later talks reopen here. Choices 1 to 3 each
                // stand for one proof switch, preuveGarde0 to preuveGarde2. Once a proof is held,
                // its label becomes a single space so indices 1 to 3 keep their meaning. GetReply
                // answers a pick of such a slot by rebuilding block 11.
                endOrJump.Push(true);
                endOrJump.Push(false);
                endOrJump.Push(false);
                endOrJump.Push(false);
                textLine.Push("* Il regarde autour de lui, l'air nerveux *");
                textLine.Push("Foutus ninjas...");
                choices.Push("[Le laisser]");
                // Each HasSwitch test in this block is repeated for the English list and again in
                // GetReply's case 11. All three must agree, or the label shown would not match the
                // branch taken.
                if (!Switches.HasSwitch("preuveGarde0"))
                {
                    choices.Push("A propos de Timmy...");
                }
                else
                {
                    choices.Push(" ");
                }
                if (!Switches.HasSwitch("preuveGarde1"))
                {
                    choices.Push("A propos des buissons...");
                }
                else
                {
                    choices.Push(" ");
                }
                if (!Switches.HasSwitch("preuveGarde2"))
                {
                    choices.Push("A propos de la preuve matérielle...");
                }
                else
                {
                    choices.Push(" ");
                }
                textLineEn.Push("*He looks around him, nervously*");
                textLineEn.Push("Damned ninjas...");
                choicesEn.Push("[Leave him]");
                if (!Switches.HasSwitch("preuveGarde0"))
                {
                    choicesEn.Push("About Timmy...");
                }
                else
                {
                    choicesEn.Push(" ");
                }
                if (!Switches.HasSwitch("preuveGarde1"))
                {
                    choicesEn.Push("About the bushes...");
                }
                else
                {
                    choicesEn.Push(" ");
                }
                if (!Switches.HasSwitch("preuveGarde2"))
                {
                    choicesEn.Push("About that physical evidence...");
                }
                else
                {
                    choicesEn.Push(" ");
                }

                    scriptNPCDial.GetText(textLine, textLineEn);
                    scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);
                break;
            //BLOC 12
            case 12:
                // Choice 2 has text only once cuistotCasquette is set. Without it, the blank slot
                // leads GetReply back to block 12. Choice 1 replays the story from block 6.
                endOrJump.Push(true);
                endOrJump.Push(false);
                endOrJump.Push(false);
                textLine.Push("Oui ?");
                textLine.Push("Tu l'as retrouvé ?");
                choices.Push("Je continue les recherches");
                choices.Push("C'est ce garçon qui a disparu, c'est ça ?");
                if (Switches.HasSwitch("cuistotCasquette"))
                {
                    choices.Push("Je crois que je sais ce qui lui est arrivé");
                }
                else
                {
                    choices.Push(" ");
                }
                textLineEn.Push("Yes?");
                textLineEn.Push("Did you find him?");
                choicesEn.Push("Still looking!");
                choicesEn.Push("It's that boy who disappeared, right?");
                if (Switches.HasSwitch("cuistotCasquette"))
                {
                    choicesEn.Push("I think I know what happened to the boy");
                }
                else
                {
                    choicesEn.Push(" ");
                }

                    scriptNPCDial.GetText(textLine, textLineEn);
                    scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);
                break;
            //BLOC 13
            case 13:
                // The reply adds preuveGarde0 before Jump(14), so block 14 already counts that
                // proof when it builds its slots.
                endOrJump.Push(false);
                textLine.Push("* Il semble inquiet *");
                textLine.Push("Les ninjas l'ont eu, c'est ça ?");
                choices.Push("Vous l'avez tous mangé... le cuistot l'a pris pour un animal mort");
                textLineEn.Push("* He looks anxious *");
                textLineEn.Push("Ninjas got him, is that right?");
                choicesEn.Push("You all ate him... The chef thought he was a dead animal");

                    scriptNPCDial.GetText(textLine, textLineEn);
                    scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);
                break;
            //BLOC 14
            case 14:
                // Closing block built the same way as 17 and 20: exactly one of the two choices
                // gets text. With any proof missing, choice 0 is the real one and ends at the hub
                // through End(11). With all three, choice 1 is the real one and leads to block 21.
                // Example: with only preuveGarde0 set, slot 0 has its label and slot 1 is a space.
                endOrJump.Push(true);
                endOrJump.Push(false);
                textLine.Push("*Un regard vers le cuistot lui confirme la triste nouvelle* Mince alors !");
                textLine.Push("Bon, d'accord... pour Timmy, c'était pas les ninjas...");
                // This test is the exact negation of the next one (De Morgan), so of each pair of
                // pushes one gets text and the other a space, in both languages.
                if ((!Switches.HasSwitch("preuveGarde0")) || (!Switches.HasSwitch("preuveGarde1")) || (!Switches.HasSwitch("preuveGarde2")))
                {
                    choices.Push("Hé oui");
                }
                else
                {
                    choices.Push(" ");
                }
                if ((Switches.HasSwitch("preuveGarde0")) && (Switches.HasSwitch("preuveGarde1")) && (Switches.HasSwitch("preuveGarde2")))
                {
                    choices.Push("Il n'y pas de ninjas, Walt");
                }
                else
                {
                    choices.Push(" ");
                }
                textLineEn.Push("*He takes a look at the chef* Damn!");
                textLineEn.Push("Well, okay. Timmy wasn't killed by the ninjas.");
                if ((!Switches.HasSwitch("preuveGarde0")) || (!Switches.HasSwitch("preuveGarde1")) || (!Switches.HasSwitch("preuveGarde2")))
                {
                    choicesEn.Push("Yep");
                }
                else
                {
                    choicesEn.Push(" ");
                }
                if ((Switches.HasSwitch("preuveGarde0")) && (Switches.HasSwitch("preuveGarde1")) && (Switches.HasSwitch("preuveGarde2")))
                {
                    choicesEn.Push("There are no ninjas, Walt");
                }
                else
                {
                    choicesEn.Push(" ");
                }

                    scriptNPCDial.GetText(textLine, textLineEn);
                    scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);
                break;
            //BLOC 15
            case 15:
                // Reached from the hub's choice 2, which also adds buissonPeuventEtreEtudies.
                // Choice 2 needs amoureuxBuissonTrouve; picking it adds preuveGarde1 and goes
                // through 16 to 17. Choice 1 goes to block 8.
                endOrJump.Push(true);
                endOrJump.Push(false);
                endOrJump.Push(false);
                textLine.Push("Oui ?");
                textLine.Push("Tu les as vu bouger toi aussi ?");
                choices.Push("Non, pas encore");
                choices.Push("Ils se déplacent ?");
                if (Switches.HasSwitch("amoureuxBuissonTrouve"))
                {
                    choices.Push("Oui, mais les ninjas n'ont rien à faire dans l'histoire");
                }
                else
                {
                    choices.Push(" ");
                }
                textLineEn.Push("Did you see them move, too?");
                textLineEn.Push("I knew I wasn't crazy!");
                choicesEn.Push("No, I didn't see it, yet");
                choicesEn.Push("What? See them move?");
                if (Switches.HasSwitch("amoureuxBuissonTrouve"))
                {
                    choicesEn.Push("I did. But it has nothing to do with ninjas");
                }
                else
                {
                    choicesEn.Push(" ");
                }

                    scriptNPCDial.GetText(textLine, textLineEn);
                    scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);
                break;
            //BLOC 16
            case 16:
                endOrJump.Push(false);
                textLine.Push("Hein ?!");
                textLine.Push("Qui d'autre se déguiserait en buisson ?");
                choices.Push("Tuk cherche partout après un de ses vêtement, y compris dans la brousaille");
                textLineEn.Push("Huh?!");
                textLineEn.Push("Who else would disguise as a bush?");
                choicesEn.Push("Tuk is looking everywhere for one of his clothes, in the bushes too");

                    scriptNPCDial.GetText(textLine, textLineEn);
                    scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);
                break;
            //BLOC 17
            case 17:
                // Same two-slot rule as block 14, tested here when the block is built, after
                // preuveGarde1 has just been added. Its blank slots re-show block 17.
                endOrJump.Push(true);
                endOrJump.Push(false);
                textLine.Push("Ah ! Et moi qui accusais les ninjas !");
                textLine.Push("Non, ils sont bien plus discrets que ça...");
                if ((!Switches.HasSwitch("preuveGarde0")) || (!Switches.HasSwitch("preuveGarde1")) || (!Switches.HasSwitch("preuveGarde2")))
                {
                    choices.Push("Moui...");
                }
                else
                {
                    choices.Push(" ");
                }
                if ((Switches.HasSwitch("preuveGarde0")) && (Switches.HasSwitch("preuveGarde1")) && (Switches.HasSwitch("preuveGarde2")))
                {
                    choices.Push("Il n'y pas de ninjas, Walt");
                }
                else
                {
                    choices.Push(" ");
                }
                textLineEn.Push("Ah! And I'm here, blaming ninjas...");
                textLineEn.Push("No, they're way more stealthy than that!");
                if ((!Switches.HasSwitch("preuveGarde0")) || (!Switches.HasSwitch("preuveGarde1")) || (!Switches.HasSwitch("preuveGarde2")))
                {
                    choicesEn.Push("Meh");
                }
                else
                {
                    choicesEn.Push(" ");
                }
                if ((Switches.HasSwitch("preuveGarde0")) && (Switches.HasSwitch("preuveGarde1")) && (Switches.HasSwitch("preuveGarde2")))
                {
                    choicesEn.Push("There are no ninjas, Walt");
                }
                else
                {
                    choicesEn.Push(" ");
                }

                    scriptNPCDial.GetText(textLine, textLineEn);
                    scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);
                break;
            //BLOC 18
            case 18:

                // Choice 2 is gated on the inventory, not on a switch. Choice 1 replays block 9.
                // Picking choice 2 adds preuveGarde2 and starts the run 19, 23, 20.
                endOrJump.Push(true);
                endOrJump.Push(false);
                endOrJump.Push(false);
                textLine.Push("Si c'est pour me demander de l'avoir, c'est non ! Tu ne l'auras pas.");
                textLine.Push("Cette preuve est bien trop précieuse !");
                choices.Push("D'accord, d'accord");
                choices.Push("Vous avez une preuve matérielle ?");
                // With fewer than 1 tonneauRhum the slot is a space. GetReply uses the same
                // threshold and rebuilds block 18 when that slot is picked.
                if (Inventaire.CountItems("tonneauRhum") >= 1)
                {
                    choices.Push("Ce bandana n'appartient pas à un ninja");
                }
                else
                {
                    choices.Push(" ");
                }
                textLineEn.Push("Don't you even try! I will not give it to you.");
                textLineEn.Push("This evidence is way too precious.");
                choicesEn.Push("Alright then");
                choicesEn.Push("You've got a physical evidence?");
                if (Inventaire.CountItems("tonneauRhum") >= 1)
                {
                    choicesEn.Push("It doesn't belong to a ninja");
                }
                else
                {
                    choicesEn.Push(" ");
                }

                    scriptNPCDial.GetText(textLine, textLineEn);
                    scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);
                break;
            //BLOC 19
            case 19:
                // The reply goes to block 23, not 20; block 20 is reached only after block 23
                // takes the item.
                endOrJump.Push(false);
                textLine.Push("Hein ?! Oh non !");
                textLine.Push("Pas une exposition d'art contemporain ici, noooooooon !");
                choices.Push("En fait c'est à un pirate. Ils vivent un peu plus loin...");
                textLineEn.Push("What?! Oh no!");
                textLineEn.Push("Tell me there aren't any contemporary art gallery in the vicinity!");
                choicesEn.Push("This belonged to a pirate, they're living on the beach...");

                    scriptNPCDial.GetText(textLine, textLineEn);
                    scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);
                break;
            //BLOC 20
            case 20:
                // Same two-slot rule as blocks 14 and 17, built after block 23 has removed
                // tonneauRhum and with preuveGarde2 already set.
                endOrJump.Push(true);
                endOrJump.Push(false);
                textLine.Push("Oh ! Ça explique pourquoi le bandana sentait le rhum à ce point.");
                textLine.Push("Les ninjas boivent plutot du saké.");
                if ((!Switches.HasSwitch("preuveGarde0")) || (!Switches.HasSwitch("preuveGarde1")) || (!Switches.HasSwitch("preuveGarde2")))
                {
                    choices.Push("Effectivement");
                }
                else
                {
                    choices.Push(" ");
                }
                if ((Switches.HasSwitch("preuveGarde0")) && (Switches.HasSwitch("preuveGarde1")) && (Switches.HasSwitch("preuveGarde2")))
                {
                    choices.Push("Il n'y pas de ninjas, Walt");
                }
                else
                {
                    choices.Push(" ");
                }
                textLineEn.Push("Oh! That's why it smells like rum!");
                textLineEn.Push("Ninjas usually drink sake.");
                if ((!Switches.HasSwitch("preuveGarde0")) || (!Switches.HasSwitch("preuveGarde1")) || (!Switches.HasSwitch("preuveGarde2")))
                {
                    choicesEn.Push("Obviously");
                }
                else
                {
                    choicesEn.Push(" ");
                }
                if ((Switches.HasSwitch("preuveGarde0")) && (Switches.HasSwitch("preuveGarde1")) && (Switches.HasSwitch("preuveGarde2")))
                {
                    choicesEn.Push("There are no ninjas, Walt");
                }
                else
                {
                    choicesEn.Push(" ");
                }

                    scriptNPCDial.GetText(textLine, textLineEn);
                    scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);
                break;
            //BLOC 21
            case 21:
                // Only reachable when all three proofs are set. The reply marks the quest Succeed
                // and goes to block 22.
                endOrJump.Push(false);
                textLine.Push("Pas... Pas de ninjas ?!");
                textLine.Push("Mais qu'est-ce que je vais faire maintenant ?!");
                choices.Push("Tuer des loups ? Des gluants ?");
                textLineEn.Push("No... No ninjas?! Oh noes!");
                textLineEn.Push("What will I do, now?!");
                choicesEn.Push("Killing wolves? Some viscous, too?");

                    scriptNPCDial.GetText(textLine, textLineEn);
                    scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);
                break;
            //BLOC 22
            case 22:
                // The only choice ends the talk. GetReply calls CreateChoice(0) on this object's
                // InstantiateItem, then End(24).
                endOrJump.Push(true);

                textLine.Push("J'imagine que je trouverai bien... Je crois qu'ils vont me manquer ces ninjas.");
                textLine.Push("Tiens, voilà pour toi.");
                choices.Push("Merci !");
                textLineEn.Push("I guess I'll find something eventually. I think I'm gonna miss those ninjas.");
                textLineEn.Push("Here, take this.");
                choicesEn.Push("Thanks!");

                    scriptNPCDial.GetText(textLine, textLineEn);
                    scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);
                break;
            //BLOC 23
            case 23:
                // The reply calls Inventaire.Remove on tonneauRhum before Jump(20).
                endOrJump.Push(false);
                textLine.Push("C'est n'importe quoi !");
                textLine.Push("Je ne te crois pas ! C'est les ninjas qui t'ont envoyé ?");
                choices.Push("Regardez, un tonneau de rhum !");
                textLineEn.Push("Boarlion's shit!");
                textLineEn.Push("Did the ninjas send you?!");
                choicesEn.Push("Look, a barrel of rum!");

                    scriptNPCDial.GetText(textLine, textLineEn);
                    scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);
                break;
            //BLOC 24
            case 24:

                // Final block. Its reply calls End(24), so every later talk opens here.
                endOrJump.Push(true);
                textLine.Push("*Soupire*");
                textLine.Push("Qu'est-ce que je m'ennuie maintenant...");
                choices.Push("...");
                textLineEn.Push("*Sigh*");
                textLineEn.Push("Life here is so boring, now.");
                choicesEn.Push("...");

                           scriptNPCDial.GetText(textLine, textLineEn);
                           scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);
                break;
            // FIN DES BLOCS
            }
            // Runs after every case, and also when blocDisplayed matches no case, so the buffers
            // start empty for the next GetText or Jump.
            ClearArrays();

        }

        /// <summary>
        /// Called with the zero-based index of the picked entry. It reads the same blocDisplayed
        /// that GetText just built, so the index refers to that block's choices. Each case clears
        /// the buffers first and then routes by index. An index with no matching test does nothing:
        /// the block number is unchanged and the dialog stays as it is.
        /// </summary>
        public virtual void GetReply(int choixFait)
        {
            switch (scriptNPCDial.blocDisplayed)
            {
            // 1
            case 0:

                    ClearArrays();
                    if (choixFait == 0)
                    {
                        Jump(1);
                    }

                break;
            // 2
            case 1:

                    ClearArrays();
                    if (choixFait == 0)
                    {
                        SetEmotion("angry", false, 3);

                        Jump(2);
                    }

                break;
            // 3
            case 2:

                    ClearArrays();
                    if (choixFait == 0)
                    {
                        Jump(3);
                    }
                
                break;
            // 4
            case 3:
                    ClearArrays();
                    if (choixFait == 0)
                    {
                        // The quest is added on the way out; End(4) makes block 4 the opening
                        // block from now on.
                        Switches.Quest("Add", "[Quest]Ninjas");
                        End(4);
                    }

                break;
            // 5
            case 4:

                    ClearArrays();
                    if (choixFait == 0)
                    {
                        End(4);
                    }
                    if (choixFait == 1)
                    {
                        Jump(5);
                    }

                break;
            // 6
            case 5:
                    ClearArrays();
                    if (choixFait == 0)
                    {
                        Jump(6);
                    }
                    if (choixFait == 1)
                    {
                        // The same switch is also added by block 8's reply and by the hub's choice
                        // 2, so each bush thread sets it.
                        Switches.AddSwitch("buissonPeuventEtreEtudies");

                        Jump(8);
                    }
                    if (choixFait == 2)
                    {
                        Jump(9);
                    }
                    if (choixFait == 3)
                    {
                        End(4);
                    }

                break;
            // 7
            case 6:

                    ClearArrays();
                    if (choixFait == 0)
                    {
                        Switches.AddSwitch("timmyEnquete");

                        Jump(7);
                    }

                break;
            // 8
            case 7:

                    ClearArrays();
                    if (choixFait == 0)
                    {
                        Jump(11);
                    }


                break;
            // 9
            case 8:

                    ClearArrays();
                    if (choixFait == 0)
                    {
                        Switches.AddSwitch("buissonPeuventEtreEtudies");

                        Jump(11);
                    }

                break;
            // 10
            case 9:
                    ClearArrays();
                    if (choixFait == 0)
                    {
                        Jump(10);
                    }

                break;
            // 11
            case 10:

                    ClearArrays();
                    if (choixFait == 0)
                    {
                        Jump(11);
                    }
                break;
            // 12
            case 11:
                    ClearArrays();
                    if (choixFait == 0)
                    {
                        End(11);
                    }
                    // Each choice index is tested twice, with and without its proof switch,
                    // matching the label-or-space decision GetText made. Example: choixFait 1 with
                    // preuveGarde0 already set hits the blank slot, and Jump(11) just rebuilds the
                    // hub.
                    if ((choixFait == 1) && (!Switches.HasSwitch("preuveGarde0")))
                    {
                        Jump(12);
                    }
                    else if ((choixFait == 1) && (Switches.HasSwitch("preuveGarde0")))
                    {
                        Jump(11);
                    }
                    if ((choixFait == 2) && (!Switches.HasSwitch("preuveGarde1")))
                    {
                        Switches.AddSwitch("buissonPeuventEtreEtudies");

                        Jump(15);
                    }
                    else if ((choixFait == 2) && (Switches.HasSwitch("preuveGarde1")))
                    {
                        Jump(11);
                    }
                    if ((choixFait == 3) && (!Switches.HasSwitch("preuveGarde2")))
                    {
                        Jump(18);
                    }
                    else if ((choixFait == 3) && (Switches.HasSwitch("preuveGarde2")))
                    {
                        Jump(11);
                    }


                break;
            // 13
            case 12:

                    ClearArrays();
                    if (choixFait == 0)
                    {
                        End(11);
                    }

                    if (choixFait == 1)
                    {
                        Jump(6);
                    }

                    if ((choixFait == 2) && (Switches.HasSwitch("cuistotCasquette")))
                    {
                        Jump(13);
                    }
                    else if ((choixFait == 2) && (!Switches.HasSwitch("cuistotCasquette")))
                    {
                        Jump(12);
                    }

                break;
            // 14
            case 13:

                    ClearArrays();
                    if (choixFait == 0)
                    {
                        // Set before the jump so the next GetText sees it.
                        Switches.AddSwitch("preuveGarde0");

                        Jump(14);
                    }

                break;
            // 15
            case 14:

                    ClearArrays();
                    if (choixFait == 0)
                    {
                        // Worked case: with preuveGarde0 and preuveGarde1 set but not
                        // preuveGarde2, choice 0 ends at End(11), while choice 1 is the blank slot
                        // and calls Jump(14). With all three set, choice 0 is blank and re-shows
                        // 14, and choice 1 goes to 21.
                        if (!Switches.HasSwitch("preuveGarde0") || !Switches.HasSwitch("preuveGarde1") || !Switches.HasSwitch("preuveGarde2"))
                        {
                            End(11);
                        }
                    }
                    if ((choixFait == 0) && (Switches.HasSwitch("preuveGarde0")) && (Switches.HasSwitch("preuveGarde1")) && (Switches.HasSwitch("preuveGarde2")))
                    {
                        Jump(14);
                    }

                    if ((choixFait == 1) && (Switches.HasSwitch("preuveGarde0")) && (Switches.HasSwitch("preuveGarde1")) && (Switches.HasSwitch("preuveGarde2")))
                    {
                        Jump(21);
                    }
                    else if (choixFait == 1)
                    {
                        if (!Switches.HasSwitch("preuveGarde0") || !Switches.HasSwitch("preuveGarde1") || !Switches.HasSwitch("preuveGarde2"))
                        {
                            Jump(14);
                        }
                    }
                break;
            // 16
            case 15:

                    ClearArrays();
                    if (choixFait == 0)
                    {
                        End(11);
                    }
                    if (choixFait == 1)
                    {
                        Jump(8);
                    }
                    if ((choixFait == 2) && (Switches.HasSwitch("amoureuxBuissonTrouve")))
                    {
                        // preuveGarde1 is added before Jump(16), so blocks 16 and 17 are built
                        // with it already set.
                        Switches.AddSwitch("preuveGarde1");

                        Jump(16);
                    }
                    else if ((choixFait == 2) && (!Switches.HasSwitch("amoureuxBuissonTrouve")))
                    {
                        Jump(15);
                    }

                break;
            // 17
            case 16:

                    ClearArrays();
                    if (choixFait == 0)
                    {
                        Jump(17);
                    }

                break;
            // 18
            case 17:

                    ClearArrays();
                    if (choixFait == 0)
                    {
                        // Same routing as block 14, with 17 as the target that re-shows this
                        // block.
                        if ((!Switches.HasSwitch("preuveGarde0")) || (!Switches.HasSwitch("preuveGarde1")) || (!Switches.HasSwitch("preuveGarde2")))
                        {
                            End(11);
                        }
                    }
                    if ((choixFait == 0) && (Switches.HasSwitch("preuveGarde0")) && (Switches.HasSwitch("preuveGarde1")) && (Switches.HasSwitch("preuveGarde2")))
                    {
                        Jump(17);
                    }

                    if ((choixFait == 1) && (Switches.HasSwitch("preuveGarde0")) && (Switches.HasSwitch("preuveGarde1")) && (Switches.HasSwitch("preuveGarde2")))
                    {
                        Jump(21);
                    }
                    else if (choixFait == 1)
                    {
                        if (!Switches.HasSwitch("preuveGarde0") || !Switches.HasSwitch("preuveGarde1") || !Switches.HasSwitch("preuveGarde2"))
                        {
                            Jump(17);
                        }
                    }

                break;
            // 19
            case 18:

                    ClearArrays();
                    if (choixFait == 0)
                    {
                        End(11);
                    }

                    if (choixFait == 1)
                    {
                        Jump(9);
                    }

                    // The inventory is read again here instead of relying on the label. If the
                    // count is below 1 at reply time, the player goes back to block 18.
                    if ((choixFait == 2) && (Inventaire.CountItems("tonneauRhum") >= 1))
                    {
                        Switches.AddSwitch("preuveGarde2");

                        Jump(19);
                    }
                    else if ((choixFait == 2) && (Inventaire.CountItems("tonneauRhum") < 1))
                    {
                        Jump(18);
                    }

                break;
            // The reply goes to block 23, where the item is taken.
            case 19:

                    ClearArrays();
                    if (choixFait == 0)
                    {
                        Jump(23);
                    }

                break;
            // Same two-slot routing as blocks 14 and 17; its blank slots re-show block 20.
            case 20:
                    ClearArrays();
                    if (choixFait == 0)
                    {
                        if (!Switches.HasSwitch("preuveGarde0") || !Switches.HasSwitch("preuveGarde1") || !Switches.HasSwitch("preuveGarde2"))
                        {
                            End(11);
                        }
                    }
                    if ((choixFait == 0) && (Switches.HasSwitch("preuveGarde0")) && (Switches.HasSwitch("preuveGarde1")) && (Switches.HasSwitch("preuveGarde2")))
                    {
                        Jump(20);
                    }

                    if ((choixFait == 1) && (Switches.HasSwitch("preuveGarde0")) && (Switches.HasSwitch("preuveGarde1")) && (Switches.HasSwitch("preuveGarde2")))
                    {
                        Jump(21);
                    }
                    else if (choixFait == 1)
                    {
                        if (!Switches.HasSwitch("preuveGarde0") || !Switches.HasSwitch("preuveGarde1") || !Switches.HasSwitch("preuveGarde2"))
                        {
                            Jump(20);
                        }
                    }
                break;
            case 21:

                    ClearArrays();
                    if (choixFait == 0)
                    {
                        // Marks the quest as succeeded, then builds block 22 at once.
                        Switches.Quest("Succeed", "[Quest]Ninjas");

                        Jump(22);
                    }

                break;
            // 22
            case 22:

                    ClearArrays();
                    // Calls CreateChoice(0) on an InstantiateItem found on this object, which must
                    // be present, then closes with End(24) so the NPC offers only block 24 from
                    // now on.
                    if (choixFait == 0)
                    {
                        ((InstantiateItem)GetComponent(typeof(InstantiateItem))).CreateChoice(0);

                        End(24);
                    }



                break;
            // 23
            case 23:

                    ClearArrays();
                    if (choixFait == 0)
                    {
                        // Removes tonneauRhum with the two flags as given, then jumps to 20. By
                        // this point block 18's reply has already confirmed at least 1 was held.
                        Inventaire.Remove("tonneauRhum", true, false);

                        Jump(20);
                    }


                break;
            // FIN 24
            case 24:

                    ClearArrays();
                    if (choixFait == 0)
                    {
                        // Block 24 points back to itself, so the conversation stays there.
                        End(24);
                    }
                break;
            //FIN DES BLOCS
            }
        }

        /// <summary>
        /// Puts new arrays in all five buffers instead of emptying them. It is called at the end of
        /// GetText, at the start of each GetReply case, and in End.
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
        /// Moves to nextHop and builds it at once. A reply that jumps therefore delivers the next
        /// block's text and choices to NPCDialog in the same call, and the dialog stays open.
        /// </summary>
        public virtual void Jump(int nextHop)
        {
            scriptNPCDial.blocDisplayed = nextHop;
            GetText();
        }

        /// <summary>
        /// Hides the dialog with Display(false) and stores nextHop as the block for the next
        /// conversation without building it; the next GetText builds it.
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
