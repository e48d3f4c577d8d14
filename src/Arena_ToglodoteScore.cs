/*
 * Runs a score-reporting arena NPC's branching dialogue through a sibling NPCDialog, whose
 * blocDisplayed selects the current block. GetText builds French and English lines and choices for
 * that block, inserting the record holder's name and times read from StaticVariables.sArena.
 * GetReply maps the chosen index to Jump, which redraws a new block at once, or to End, which
 * closes the dialogue and picks the block for next time. Blocks 0 to 3 form an opening chain and a
 * reminder. Blocks 4 to 6 and 7 to 8 are two closing sequences whose entry blocks, 4 and 7, are
 * never set by GetReply, and the last block of each can send the player to the main menu.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityScript.Lang;

[Serializable]
[AddComponentMenu("Scripts/- Dialogues/Arena_ToglodoteScore")]
public class Arena_ToglodoteScore : MonoBehaviour
{
	private Switches Switches;
	 /// <summary>
	 /// Sibling NPCDialog found in Start; every branch in GetText and GetReply reads or writes its
	 /// blocDisplayed.
	 /// </summary>
	 NPCDialog scriptNPCDial;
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
	/// One flag per choice, true where GetReply ends on that choice and false where it jumps.
	/// </summary>
	private UnityScript.Lang.Array endOrJump = new UnityScript.Lang.Array();
	/// <summary>
	/// Only set by Start in the editor; Update re-runs Start while it is null.
	/// </summary>
	private UnityScript.Lang.Array arrRefresh;
	/// <summary>
	/// Caches the sibling components and registers this script with scriptNPCDial. It must run
	/// before GetText or GetReply, which both use scriptNPCDial.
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
		// In the editor a null arrRefresh triggers Start again, re-fetching the components and
		// re-registering this script.
		if (Application.isEditor && null == arrRefresh)
		{
			Start();
		}
	}
	/// <summary>
	/// Runs the Emotions coroutine on this MonoBehaviour; without an Emotions component only a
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
		// With no object tagged "Player", _player is null and the next line throws.
		GameObject _player = GameObject.FindGameObjectWithTag("Player");
		Switches = (Switches)_player.GetComponent("Switches");
		Inventaire = (Inventory)_player.GetComponent(typeof(Inventory));
	}
	public virtual void GetText()
	{
		// Unity's bool test also counts destroyed components as missing, so the player lookup is
		// retried then.
		if (!Switches || !Inventaire)
		{
			GetPlayer();
		}
		switch (scriptNPCDial.blocDisplayed)
		{
			case 0:
				endOrJump.Push(false);
				textLine.Push("Encore un !");
				textLine.Push("Notus espèrer que dodu faire mieux que derniers dodus...");
				choices.Push("Hein ? Quels derniers ?");
				textLineEn.Push("Another!");
				textLineEn.Push("Notus hope plump one do better than last plumpy ones...");
				choicesEn.Push("Huh? Last ones?");
				scriptNPCDial.GetText(textLine, textLineEn);
				scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);
				break;
			case 1:
				endOrJump.Push(false);
				textLine.Push("Derniers dodus à avoir être entrés dans arène.");
				textLine.Push("Pas eu bon combat depuis... *Il essaye de se rappeler*");
				choices.Push("...");
				textLineEn.Push("Last plump ones to enter arena.");
				textLineEn.Push("No good fight since... *He tries to recall*");
				choicesEn.Push("...");
				scriptNPCDial.GetText(textLine, textLineEn);
				scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);
				break;
			case 2:
				endOrJump.Push(true);
				// The strings are built when GetText runs, so the name and the "Record" time
				// reflect sArena at that moment.
				textLine.Push(string.Empty + StaticVariables.sArena.recordPlayerName + ". Meilleur dodu !");
				textLine.Push("Combats durer seulement " + StaticVariables.sArena.GetTimeAsString("Record") + " !");
				choices.Push("Je vois");
				textLineEn.Push(string.Empty + StaticVariables.sArena.recordPlayerName + ". Best plump!");
				textLineEn.Push("Fight only for " + StaticVariables.sArena.GetTimeAsString("Record") + " !");
				choicesEn.Push("I see");
				scriptNPCDial.GetText(textLine, textLineEn);
				scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);
				break;
			case 3:
				endOrJump.Push(false);
				textLine.Push("Dodu encore là ?");
				textLine.Push("Si dodu pas combattre, dodu jamais entrer dans légende.");
				choices.Push("Tu peux me rappeler qui détient le record ?");
				textLineEn.Push("You still there?");
				textLineEn.Push("If plump one no fighting, plump one never be legend...");
				choicesEn.Push("Can you remind me who's holding the record?");
				scriptNPCDial.GetText(textLine, textLineEn);
				scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);
				break;
			case 4:
				endOrJump.Push(false);
				textLine.Push("Pas mal ! Dodu finir arène !");
				textLine.Push("Mais dodu pas meilleur dodu...");
				choices.Push("Sérieux ?!");
				textLineEn.Push("Plump one finished arena!");
				textLineEn.Push("But plump one not best one...");
				choicesEn.Push("Oh noes!");
				scriptNPCDial.GetText(textLine, textLineEn);
				scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);
				break;
			case 5:
				endOrJump.Push(false);
				textLine.Push(string.Empty + StaticVariables.sArena.recordPlayerName + " être meilleur dodu !");
				// Block 5 shows the record time next to the player's own, read with the
				// "Personnel" key.
				textLine.Push("Combats durer seulement " + StaticVariables.sArena.GetTimeAsString("Record") + ". Toi pris " + StaticVariables.sArena.GetTimeAsString("Personnel") + "...");
				choices.Push("Oh zut...");
				textLineEn.Push(string.Empty + StaticVariables.sArena.recordPlayerName + " is best plump!");
				textLineEn.Push("Fight only for " + StaticVariables.sArena.GetTimeAsString("Record") + ". You for " + StaticVariables.sArena.GetTimeAsString("Personnel") + "...");
				choicesEn.Push("Snap!");
				scriptNPCDial.GetText(textLine, textLineEn);
				scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);
				break;
			case 6:
				endOrJump.Push(true);
				// Two choices, both ending the talk: index 0 stays, index 1 leaves for the main
				// menu.
				endOrJump.Push(true);
				textLine.Push("Dodu partir maintenant !");
				textLine.Push("Dodu libre.");
				choices.Push("Pas tout de suite");
				choices.Push("D'accord [Retour au menu principal]");
				textLineEn.Push("Plump one leave now...");
				textLineEn.Push("Plump one is free.");
				choicesEn.Push("I'm not ready yet");
				choicesEn.Push("Bye! [Send you back to the main menu]");
				scriptNPCDial.GetText(textLine, textLineEn);
				scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);
				break;
			case 7:
				endOrJump.Push(false);
				textLine.Push("Bravo ! Dodu finir arène !");
				textLine.Push("Et dodu meilleur dodu ! Record battu !");
				choices.Push("Super !");
				textLineEn.Push("Yay! Plump succeed arena!");
				textLineEn.Push("And plump best plump! New record!");
				choicesEn.Push("Awesome!");
				scriptNPCDial.GetText(textLine, textLineEn);
				scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);
				break;
			case 8:
				endOrJump.Push(true);
				endOrJump.Push(true);
				textLine.Push("Dodu partir maintenant !");
				textLine.Push("Dodu libre. Dodu légende !");
				choices.Push("Pas tout de suite");
				choices.Push("D'accord [Retour au menu principal]");
				textLineEn.Push("Plump one leave now...");
				textLineEn.Push("Plump one free. Plump one legend!");
				choicesEn.Push("I'm not ready yet");
				choicesEn.Push("Bye! [Send you back to the main menu]");
				scriptNPCDial.GetText(textLine, textLineEn);
				scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);
				break;
		}
		ClearArrays();
	}
	/// <summary>
	/// Dispatches on the current block and the choice index. An index with no branch only clears
	/// the arrays and keeps the same block open.
	/// </summary>
	public virtual void GetReply(int choixFait)
	{
		int _blockD = scriptNPCDial.blocDisplayed;
		if (0 == _blockD)
		{
			ClearArrays();
			if (0 == choixFait)
			{
				// Blocks 0 and 1 jump forward inside the same conversation, reaching the record in
				// block 2.
				Jump(1);
			}
		}
		else
		{
			if (1 == _blockD)
			{
				ClearArrays();
				if (0 == choixFait)
				{
					Jump(2);
				}
			}
			else
			{
				if (2 == _blockD)
				{
					ClearArrays();
					if (0 == choixFait)
					{
						// Block 2 ends on block 3, whose single choice jumps back to 2. Each later
						// talk therefore offers the record reminder and then stores block 3 again.
						End(3);
					}
				}
				else
				{
					if (3 == _blockD)
					{
						ClearArrays();
						if (0 == choixFait)
						{
							Jump(2);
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
									// Staying sends NeedAttention(false) to the NPC and stores
									// block 5, so the next talk replays the record comparison
									// before the leave offer.
									if (0 == choixFait)
									{
										((NPC)gameObject.GetComponent(typeof(NPC))).NeedAttention(false);
										End(5);
									}
									if (1 == choixFait)
									{
										// The menu request runs before End(6); End still hides the
										// dialogue and stores block 6.
										StaticVariables.mainMenu.BackToMainMenu();
										End(6);
									}
								}
								else
								{
									if (7 == _blockD)
									{
										ClearArrays();
										if (0 == choixFait)
										{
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
												// Both choices of block 8 end on block 8, so later
												// talks keep offering the exit; only choice 1 calls
												// BackToMainMenu.
												End(8);
											}
											if (1 == choixFait)
											{
												StaticVariables.mainMenu.BackToMainMenu();
												End(8);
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
	/// Called after GetText and at the start of each GetReply branch. It replaces rather than
	/// empties the arrays, so those already passed to scriptNPCDial keep their contents.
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
	/// Sets the block before calling GetText, which reads blocDisplayed to pick what to draw; the
	/// dialogue stays open.
	/// </summary>
	public virtual void Jump(int nextHop)
	{
		scriptNPCDial.blocDisplayed = nextHop;
		GetText();
	}
	/// <summary>
	/// Hides the dialogue and stores the block that GetText will show at the next talk.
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
