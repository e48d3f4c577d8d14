/*
 * Runs an arena guard's branching dialogue through a sibling NPCDialog component, whose
 * blocDisplayed holds the current block number. GetText reads that number and fills parallel
 * French and English lists of lines and choices, plus one end-or-jump flag per choice, then passes
 * them to NPCDialog. GetReply then acts on the chosen index for that same block. Jump moves to
 * another block and redraws at once, while End hides the dialogue and stores the block that opens
 * the next conversation. Finishing a fight leads to a reward step that moves the player, closes a
 * gate and spawns items.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityScript.Lang;

[Serializable]
[AddComponentMenu("Scripts/- Dialogues/Arena_Garde")]
public class Arena_Garde : MonoBehaviour
{
	private Switches Switches;
	 /// <summary>
	 /// Sibling NPCDialog found in Start. Its blocDisplayed is the one piece of dialogue state that
	 /// GetText, GetReply, Jump and End all read or write.
	 /// </summary>
	 NPCDialog scriptNPCDial;
	private Emotions sEmotions;
	private NPC scriptNPC;
	private Stats sStats;
	private Inventory Inventaire;
	/// <summary>
	/// textLine/textLineEn and choices/choicesEn are index-aligned French and English lists.
	/// GetText fills them for one block, and ClearArrays replaces them afterwards.
	/// </summary>
	private UnityScript.Lang.Array textLine = new UnityScript.Lang.Array();
	private UnityScript.Lang.Array textLineEn = new UnityScript.Lang.Array();
	private int choixFait;
	public int numberOfChoicesMax = 4;
	private UnityScript.Lang.Array choices = new UnityScript.Lang.Array();
	private UnityScript.Lang.Array choicesEn = new UnityScript.Lang.Array();
	/// <summary>
	/// One flag per choice, in choice order: true where GetReply answers that choice with End,
	/// false where it answers with Jump.
	/// </summary>
	private UnityScript.Lang.Array endOrJump = new UnityScript.Lang.Array();
	/// <summary>
	/// Only Start assigns this, and only in the editor; Update treats a null value as the signal to
	/// run Start again.
	/// </summary>
	private UnityScript.Lang.Array arrRefresh;
	/// <summary>
	/// Caches the sibling components and registers this script as scriptNPCDial.sDialogue. It must
	/// run before GetText or GetReply, because both dereference scriptNPCDial.
	/// </summary>
	public virtual void Start()
	{
		scriptNPCDial = (NPCDialog)gameObject.GetComponent(typeof(NPCDialog));
		sEmotions = (Emotions)gameObject.GetComponent(typeof(Emotions));
		scriptNPCDial.sDialogue = this;
		scriptNPC = (NPC)gameObject.GetComponent(typeof(NPC));
		sStats = (Stats)gameObject.GetComponent(typeof(Stats));
		if (Application.isEditor)
		{
			arrRefresh = new UnityScript.Lang.Array();
		}
	}
	public virtual void Update()
	{
		// In the editor a null arrRefresh means Start's cached references are not in place for
		// this instance, so Start is re-run to fetch them and re-register with scriptNPCDial.
		if (Application.isEditor && null == arrRefresh)
		{
			Start();
		}
	}
	/// <summary>
	/// Delayed variant: the Emotions coroutine runs on this MonoBehaviour, so it stops if this
	/// component is destroyed or its GameObject deactivated. Without an Emotions component only a
	/// message is printed.
	/// </summary>
	public virtual void SetEmotion(float wait, string nameR, bool setAsDefault, float timeBeforeRevertR)
	{
		if (!sEmotions)
		{
			print(RuntimeServices.op_Addition(name, " n'a pas de script Emotions.js"));
		}
		else
		{
			StartCoroutine(sEmotions.SetEmotion(wait, nameR, setAsDefault, timeBeforeRevertR));
		}
	}
	/// <summary>
	/// Immediate variant, with the same handling of a missing Emotions component as the delayed
	/// overload.
	/// </summary>
	public virtual void SetEmotion(string nameR, bool setAsDefault, float timeBeforeRevertR)
	{
		if (!sEmotions)
		{
			print(RuntimeServices.op_Addition(name, " n'a pas de script Emotions.js"));
		}
		else
		{
			sEmotions.SetEmotion(nameR, setAsDefault, timeBeforeRevertR);
		}
	}
	public virtual void GetPlayer()
	{
		// If no object carries the "Player" tag, _player is null and the following GetComponent
		// call throws.
		GameObject _player = GameObject.FindGameObjectWithTag("Player");
		Switches = (Switches)_player.GetComponent("Switches");
		Inventaire = (Inventory)_player.GetComponent(typeof(Inventory));
	}
	public virtual void GetText()
	{
		// Unity's overloaded bool test also treats destroyed components as missing, so the player
		// lookup is repeated whenever either cached reference is gone.
		if (!Switches || !Inventaire)
		{
			GetPlayer();
		}
		// Each case pushes two lines per language and one or two choices with matching endOrJump
		// flags. A block number without a case pushes nothing and leaves NPCDialog uncalled.
		switch (scriptNPCDial.blocDisplayed)
		{
			case 0:
				// Block 0 has two choices: index 0 postpones and index 1 starts the fight, as
				// handled in GetReply.
				endOrJump.Push(true);
				endOrJump.Push(true);
				textLine.Push("Prêt à te battre ?");
				textLine.Push("Le prochain combat va bientôt commencer !");
				choices.Push("Pas tout de suite, je suis pas prêt");
				choices.Push("Taïaut !");
				textLineEn.Push("Ready to fight?");
				textLineEn.Push("The next fight is about to start!");
				choicesEn.Push("I'm not ready yet");
				choicesEn.Push("Bring it on!");
				scriptNPCDial.GetText(textLine, textLineEn);
				scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);
				break;
			case 1:
				endOrJump.Push(true);
				textLine.Push("Allez, allez !");
				// The emotion is applied as soon as GetText runs, before NPCDialog shows any line;
				// Emotions reverts it after the 3 passed as timeBeforeRevertR.
				SetEmotion("angry", false, 3f);
				textLine.Push("Pas de temps à perdre, ça va commencer !");
				choices.Push("Oui, oui...");
				textLineEn.Push("Go, go!");
				SetEmotion("angry", false, 3f);
				textLineEn.Push("The fight is about to start!");
				choicesEn.Push("Fine...");
				scriptNPCDial.GetText(textLine, textLineEn);
				scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);
				break;
			case 2:
				endOrJump.Push(true);
				textLine.Push("Bien joué ! T'es plus solide que le dernier prisonnier on dirait.");
				SetEmotion("happy", false, 3f);
				textLine.Push("Voilà ta récompense...");
				choices.Push("Cool");
				textLineEn.Push("Well done! You might have a chance to survive it seems.");
				SetEmotion("happy", false, 3f);
				textLineEn.Push("Here's your reward...");
				choicesEn.Push("Nice!");
				scriptNPCDial.GetText(textLine, textLineEn);
				scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);
				break;
			case 3:
				endOrJump.Push(false);
				textLine.Push("Je peux pas le croire !");
				SetEmotion("happy", false, 3f);
				textLine.Push("Tu as vraiment survécu ! Génial !");
				choices.Push("Merci, je ne savais pas que ma vie t'importait autant");
				textLineEn.Push("I can't believe it!");
				SetEmotion("happy", false, 3f);
				textLineEn.Push("You really survived! GREAT!");
				choicesEn.Push("Thanks, I'm glad you care about my life");
				scriptNPCDial.GetText(textLine, textLineEn);
				scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);
				break;
			case 4:
				endOrJump.Push(false);
				textLine.Push("Ouais ! J'avais parié sur ta survie !");
				textLine.Push("Avec tout l'argent que ça va me rapporter je vais pouvoir quitter ce job !");
				choices.Push("Oh... Et moi, je fais quoi maintenant ?");
				textLineEn.Push("Of course! I bet a lot of money on you!");
				textLineEn.Push("I'll finally be able to quit my job with all that gold!");
				choicesEn.Push("Oh... And me? What should I do, now?");
				scriptNPCDial.GetText(textLine, textLineEn);
				scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);
				break;
			case 5:
				endOrJump.Push(false);
				textLine.Push("Ce que tu veux ! Tu est libre maintenant.");
				textLine.Push("On te laissera sans doute sortir à la prochaine relève de garde.");
				choices.Push("Cool");
				textLineEn.Push("Anything you want, you're free to go.");
				textLineEn.Push("They'll probably let you go at the next change of guard.");
				choicesEn.Push("Good");
				scriptNPCDial.GetText(textLine, textLineEn);
				scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);
				break;
			case 6:
				endOrJump.Push(true);
				textLine.Push("En attendant, va parler à Notus.");
				textLine.Push("Il voulait te dire un truc je crois.");
				choices.Push("D'accord");
				textLineEn.Push("Oh! You should talk to Notus.");
				textLineEn.Push("He has something to tell you I think.");
				choicesEn.Push("Right");
				scriptNPCDial.GetText(textLine, textLineEn);
				scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);
				break;
			case 7:
				endOrJump.Push(false);
				textLine.Push("Héhé !");
				SetEmotion("happy", false, 3f);
				textLine.Push("Je me demande ce que je vais faire de tout cet argent...");
				choices.Push("J'imagine que le partage n'est pas à l'ordre du jour...");
				textLineEn.Push("Hehe!");
				SetEmotion("happy", false, 3f);
				textLineEn.Push("I wonder what I'll do with all this gold...");
				choicesEn.Push("I guess sharing is not in your mind...");
				scriptNPCDial.GetText(textLine, textLineEn);
				scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);
				break;
			case 8:
				endOrJump.Push(true);
				textLine.Push("Exact !");
				textLine.Push("Et ça ne le sera sans doute jamais, héhé.");
				choices.Push("Pfff...");
				textLineEn.Push("Damn right!");
				textLineEn.Push("Not now, not ever.");
				choicesEn.Push("*Sigh*");
				scriptNPCDial.GetText(textLine, textLineEn);
				scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);
				break;
			case 9:
				endOrJump.Push(true);
				textLine.Push("Huh, c'était pas trop mauvais...");
				textLine.Push("Voilà ta récompense.");
				choices.Push("Super !");
				textLineEn.Push("That wasn't too bad I guess...");
				textLineEn.Push("Here's your reward.");
				choicesEn.Push("Great!");
				scriptNPCDial.GetText(textLine, textLineEn);
				scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);
				break;
			case 10:
				endOrJump.Push(true);
				textLine.Push("Ma grand-mère combat mieux que ça... et elle est décédée !");
				textLine.Push("Enfin, t'as réussis, voilà ta récompense.");
				choices.Push("Merci");
				textLineEn.Push("My grandma is a better fighter... and she's dead!");
				textLineEn.Push("But you did succeed, here's your reward.");
				choicesEn.Push("Thanks");
				scriptNPCDial.GetText(textLine, textLineEn);
				scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);
				break;
		}
		// Assigns fresh arrays rather than emptying the current ones, so the arrays just handed to
		// scriptNPCDial keep their contents.
		ClearArrays();
	}
	/// <summary>
	/// Dispatches on the block whose choices were shown and on the choice index. An index with no
	/// branch only clears the arrays and leaves the dialogue open on the same block.
	/// </summary>
	public virtual void GetReply(int choixFait)
	{
		int _blockD = scriptNPCDial.blocDisplayed;
		if (0 == _blockD)
		{
			ClearArrays();
			if (0 == choixFait)
			{
				// Postponing ends on block 0 again, so the next talk repeats the same question.
				End(0);
			}
			// Accepting opens the gate object named PORTE_herse_Hub and sets
			// sArena.waitingForPlayerInPosition. It then stores block 1, so talking again before
			// the fight gives the hurry-up lines.
			if (1 == choixFait)
			{
				((Door)GameObject.Find("PORTE_herse_Hub").GetComponent(typeof(Door))).StrictlyOpen(true);
				StaticVariables.sArena.waitingForPlayerInPosition = true;
				End(1);
			}
		}
		else
		{
			if (1 == _blockD)
			{
				ClearArrays();
				if (0 == choixFait)
				{
					// Block 1 ends on itself, so it repeats until blocDisplayed is changed by
					// something other than GetReply.
					End(1);
				}
			}
			else
			{
				if (2 == _blockD)
				{
					ClearArrays();
					if (0 == choixFait)
					{
						// Reward path, shared by blocks 2, 9 and 10. A player z below 371.914 is
						// raised to exactly 371.914, with x and y unchanged: z 360 becomes
						// 371.914, while z 380 is left alone. The gate is then closed,
						// NeedAttention(false) is sent to the NPC, the InstantiateItem items are
						// spawned, and block 0 is stored for the next talk.
						if (!(StaticVariables.playerTr.position.z >= 371.914f))
						{
							{
								float targetZ = 371.914f;
								// Vector3 is a struct, so the position is copied, edited and
								// written back; assigning playerTr.position.z directly would not
								// compile.
								Vector3 playerPos = StaticVariables.playerTr.position;
								playerPos.z = targetZ;
								StaticVariables.playerTr.position = playerPos;
							}
						}
						((Door)GameObject.Find("PORTE_herse_Hub").GetComponent(typeof(Door))).Close(true);
						scriptNPC.NeedAttention(false);
						((InstantiateItem)gameObject.GetComponent(typeof(InstantiateItem))).DoThemAll();
						End(0);
					}
				}
				else
				{
					if (3 == _blockD)
					{
						ClearArrays();
						if (0 == choixFait)
						{
							// Blocks 3, 4 and 5 chain through Jump inside one conversation. Block
							// 6 then ends with block 7 stored as the next opening.
							Jump(4);
						}
					}
					else
					{
						if (4 == _blockD)
						{
							ClearArrays();
							if (0 == choixFait)
							{
								Jump(5);
							}
						}
						else
						{
							if (5 == _blockD)
							{
								ClearArrays();
								if (0 == choixFait)
								{
									Jump(6);
								}
							}
							else
							{
								if (6 == _blockD)
								{
									ClearArrays();
									if (0 == choixFait)
									{
										End(7);
									}
								}
								else
								{
									if (7 == _blockD)
									{
										ClearArrays();
										if (0 == choixFait)
										{
											// Blocks 7 and 8 form a loop: 7 jumps to 8, and 8 ends
											// on 7, so each later talk replays the pair.
											Jump(8);
										}
									}
									else
									{
										if (8 == _blockD)
										{
											ClearArrays();
											if (0 == choixFait)
											{
												End(7);
											}
										}
										else
										{
											if (9 == _blockD)
											{
												ClearArrays();
												if (0 == choixFait)
												{
													// Same reward steps as block 2.
													if (!(StaticVariables.playerTr.position.z >= 371.914f))
													{
														{
															float targetZ = 371.914f;
															Vector3 playerPos = StaticVariables.playerTr.position;
															playerPos.z = targetZ;
															StaticVariables.playerTr.position = playerPos;
														}
													}
													((Door)GameObject.Find("PORTE_herse_Hub").GetComponent(typeof(Door))).Close(true);
													scriptNPC.NeedAttention(false);
													((InstantiateItem)gameObject.GetComponent(typeof(InstantiateItem))).DoThemAll();
													End(0);
												}
											}
											else
											{
												if (10 == _blockD)
												{
													ClearArrays();
													if (0 == choixFait)
													{
														if (!(StaticVariables.playerTr.position.z >= 371.914f))
														{
															{
																float targetZ = 371.914f;
																Vector3 playerPos = StaticVariables.playerTr.position;
																playerPos.z = targetZ;
																StaticVariables.playerTr.position = playerPos;
															}
														}
														((Door)GameObject.Find("PORTE_herse_Hub").GetComponent(typeof(Door))).Close(true);
														scriptNPC.NeedAttention(false);
														((InstantiateItem)gameObject.GetComponent(typeof(InstantiateItem))).DoThemAll();
														End(0);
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
		}
	}
	/// <summary>
	/// Called after every GetText and at the start of every GetReply branch, so each block is built
	/// from empty lists.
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
	/// The block must be set first because GetText reads blocDisplayed; the dialogue stays open and
	/// shows the new block immediately.
	/// </summary>
	public virtual void Jump(int nextHop)
	{
		scriptNPCDial.blocDisplayed = nextHop;
		GetText();
	}
	/// <summary>
	/// Hides the dialogue, then stores the block without drawing it. The stored block only takes
	/// effect the next time GetText runs.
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
