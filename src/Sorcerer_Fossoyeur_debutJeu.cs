/*
 * Runs one NPC's branching conversation as numbered blocks: each block supplies two spoken lines
 * in French and English, the player's choices in both languages, and one end-or-jump flag per
 * choice. Start caches the sibling NPCDialog, Emotions, NPC and Stats components and registers
 * this object as the dialog's sDialogue. GetText reads scriptNPCDial.blocDisplayed, fills the five
 * shared arrays and hands them to NPCDialog. GetReply takes the picked choice index, sets
 * switches, quests or emotions, then calls Jump to show another block at once or End to close the
 * dialog and set the block the next conversation opens on.
 */
using System;
using UnityEngine;

[Serializable]
[AddComponentMenu("Scripts/- Dialogues/Sorcerer_Fossoyeur_debutJeu")]
public class Sorcerer_Fossoyeur_debutJeu : MonoBehaviour
{

	private Switches Switches ;
	private NPCDialog scriptNPCDial ;
	private Emotions sEmotions ;
	private NPC scriptNPC ;
	private Stats sStats ;
	private Inventory Inventaire ;
	/// <summary>
	/// Lines spoken in the current block; textLine is French and textLineEn is English, pushed in
	/// the same order so index i holds the same line in both.
	/// </summary>
	private UnityScript.Lang.Array textLine = new UnityScript.Lang.Array() ;
	private UnityScript.Lang.Array textLineEn = new UnityScript.Lang.Array() ;
	private int choixFait ;
	public int numberOfChoicesMax = 4 ;
	/// <summary>
	/// Choice labels for the current block, aligned by index with choicesEn and with endOrJump. The
	/// index the player picks is what GetReply receives as choixFait.
	/// </summary>
	private UnityScript.Lang.Array choices = new UnityScript.Lang.Array() ;
	private UnityScript.Lang.Array choicesEn = new UnityScript.Lang.Array() ;
	/// <summary>
	/// One bool per choice. In this file, true is pushed for choices whose GetReply branch calls
	/// End, and false for those that call Jump.
	/// </summary>
	private UnityScript.Lang.Array endOrJump = new UnityScript.Lang.Array() ;
	/// <summary>
	/// Only created in Start, and only in the editor. Update uses a null value as its signal to
	/// rerun Start.
	/// </summary>
	private UnityScript.Lang.Array arrRefresh ;
	// Use this for initialization
	public virtual void  Start ()
	{
		scriptNPCDial = (NPCDialog) GetComponent(typeof(NPCDialog));
		sEmotions = (Emotions) GetComponent(typeof(Emotions));
		// Registers this component with NPCDialog as its dialogue script, so GetComponent must
		// find an NPCDialog on the same GameObject before this runs.
		scriptNPCDial.sDialogue = this;
		scriptNPC = (NPC) GetComponent(typeof(NPC));
		sStats = (Stats) GetComponent(typeof(Stats));
		
		if (Application.isEditor)
		{
		arrRefresh = new UnityScript.Lang.Array() ;
		}
	}
	
	// Update is called once per frame
	public virtual void  Update ()
	{
		// Editor-only recovery: if arrRefresh is null, the cached component references are assumed
		// lost and Start runs again to fetch them and re-register with NPCDialog. In a built
		// player this block never runs.
		if (Application.isEditor)
		{
			if (arrRefresh == null)
			{
			Start ();
			}
		}
	}
	
	/// <summary>
	/// Delayed variant: it starts Emotions.SetEmotion as a coroutine on this MonoBehaviour, so the
	/// wait delay is applied by the coroutine. If there is no Emotions component, it only prints a
	/// message.
	/// </summary>
	public virtual void  SetEmotion ( float wait ,   string nameR ,   bool setAsDefault ,   float timeBeforeRevertR  )
	{
		if (!sEmotions)
		{
		print (""+name+" n'a pas de script Emotions.js");
		}
		else
		{
		StartCoroutine (sEmotions.SetEmotion (wait, nameR, setAsDefault, timeBeforeRevertR));
		}
	}
	
	/// <summary>
	/// Immediate variant of the wrapper above, calling Emotions.SetEmotion directly. It prints a
	/// message instead when no Emotions component is found.
	/// </summary>
	public virtual void  SetEmotion ( string nameR ,   bool setAsDefault ,   float timeBeforeRevertR)
	{
		if (!sEmotions)
		{
		print (""+name+" n'a pas de script Emotions.js");
		}
		else
		{
		sEmotions.SetEmotion (nameR, setAsDefault, timeBeforeRevertR);
		}
	}
	
	
	
	public virtual void  GetPlayer ()
	{
		// Requires a GameObject tagged "Player" to exist. Switches is fetched by type name string
		// and Inventory by type, and both are cached in fields.
		GameObject objPlayer = GameObject.FindGameObjectWithTag("Player") ;
		Switches = (Switches) objPlayer.GetComponent("Switches");
		Inventaire = (Inventory) objPlayer.GetComponent(typeof(Inventory));
	}
	
	/// <summary>
	/// Builds the current block's content from scriptNPCDial.blocDisplayed. It pushes text, choices
	/// and end-or-jump flags, passes them to NPCDialog, then calls ClearArrays so the next block
	/// starts empty. Any side effect inside a block, such as a quest update or emotion, fires each
	/// time the block is shown, not when a choice is made.
	/// </summary>
	public virtual void  GetText ()
	{
		// Fetches the player's components only on first use, or when either reference is missing.
		// Every later switch check in this method depends on Switches being set.
		if (!Switches || !Inventaire)
		{
		GetPlayer ();
		}
		
		int _select_4 = scriptNPCDial.blocDisplayed ;
		if (_select_4 == 0)
		{
			// Block 0 always pushes exactly two choices and two flags. The InfosMageDebut switch
			// decides which slot holds real text and which holds a blank " ", so the choice
			// indices GetReply tests stay fixed at 0 and 1.
			endOrJump.Push (false);
			endOrJump.Push (false);
			textLine.Push ("Hey ! J'ai du nouveau sur l'Oeil.");
			textLine.Push ("J'ai reçu une lettre du type dont je te parlais.");
			scriptNPC.NeedAttention (false);
			// En français par précaution
			if (!Switches.HasSwitch ("InfosMageDebut"))
			{
			choices.Push ("Hein, quoi ? Quel oeil ?");
			}
			else
			{
			choices.Push (" ");
			}
			if (Switches.HasSwitch ("InfosMageDebut"))
			{
			choices.Push ("Tu m'a parlé d'un type ?");
			}
			else
			{
			choices.Push (" ");
			}
			// Choix vides
			// Traductions
			//--------------
			textLineEn.Push ("Hey! I've got news about the Eye.");
			textLineEn.Push ("I received a letter from the guy I told you about.");
			scriptNPC.NeedAttention (false);
			if (!Switches.HasSwitch ("InfosMageDebut"))
			{
			choicesEn.Push ("Hu? An eye? Which eye?");
			}
			else
			{
			choicesEn.Push (" ");
			}
			if (Switches.HasSwitch ("InfosMageDebut"))
			{
			choicesEn.Push ("You told me about someone?");
			}
			else
			{
			choicesEn.Push (" ");
			}
			// Choix vides
			scriptNPCDial.GetText (textLine, textLineEn);
			scriptNPCDial.GetChoices (choices, choicesEn, endOrJump);
		}
		else if (_select_4 == 1)
		{
			// A single choice ends the conversation here. GetReply calls End(0) for it, so the
			// next conversation starts again at block 0.
			endOrJump.Push (true);
			textLine.Push ("Pfff... T'as encore picolé toute la journée ?");
			textLine.Push ("Bon, je suppose que le mage va encore devoir tout te ré-expliquer...");
			choices.Push ("Heu... Oui");
			// Traductions
			//--------------
			textLineEn.Push ("*Sigh* have you been drinking all day? Again?");
			textLineEn.Push ("Well, I suppose the Mage will have to explain everything to you one more time.");
			choicesEn.Push ("Erm, yes");
			scriptNPCDial.GetText (textLine, textLineEn);
			scriptNPCDial.GetChoices (choices, choicesEn, endOrJump);
		}
		else if (_select_4 == 2)
		{
			endOrJump.Push (false);
			endOrJump.Push (false);
			textLine.Push ("Mais oui !");
			textLine.Push ("Il a vu un mec qui prétend avoir entendu parler d'un prêtre se promenant avec un gros oeil flottant derrière lui.");
			choices.Push ("[Sceptique] Ça m'a l'air fiable...");
			choices.Push ("Hé ! Ça pourrait être notre Oeil");
			// Traductions
			//--------------
			textLineEn.Push ("Yes!");
			textLineEn.Push ("He saw a guy who claims having heard about a priest wandering around with a big eye floating behind him. ");
			choicesEn.Push ("[Skeptical] Seems legit...");
			choicesEn.Push ("Hey! That could be our Eye!");
			scriptNPCDial.GetText (textLine, textLineEn);
			scriptNPCDial.GetChoices (choices, choicesEn, endOrJump);
		}
		else if (_select_4 == 3)
		{
			endOrJump.Push (false);
			textLine.Push ("Bon, oui je fais ce que je peux, hein !");
			textLine.Push ("Si c'était simple à trouver, un de ces cinglés de l'Académie des Mages aurait déjà mis la main dessus.");
			choices.Push ("D'accord, d'accord...");
			// Traductions
			//--------------
			textLineEn.Push ("Hey, I'm doing the best I can.");
			textLineEn.Push ("If finding it was was so easy, one of those lunatics from the Mage Academy would already have found it.");
			choicesEn.Push ("Alright, alright");
			scriptNPCDial.GetText (textLine, textLineEn);
			scriptNPCDial.GetChoices (choices, choicesEn, endOrJump);
		}
		else if (_select_4 == 4)
		{
			endOrJump.Push (false);
			textLine.Push ("Évidemment que ça l'est ! Idiot !");
			textLine.Push ("Il n'en existe pas d'autres.");
			choices.Push ("Oui");
			// Traductions
			//--------------
			textLineEn.Push ("...Of course it is, you idiot... It has to be.");
			textLineEn.Push ("There is only one.");
			choicesEn.Push ("Yes");
			scriptNPCDial.GetText (textLine, textLineEn);
			scriptNPCDial.GetChoices (choices, choicesEn, endOrJump);
		}
		else if (_select_4 == 5)
		{
			// Ending choice: GetReply adds the canLeaveStartZone switch and calls End(6). Block 6
			// becomes the opening block for later conversations.
			endOrJump.Push (true);
			textLine.Push ("Enfin bon, je vous re-contacterai assez vite toi et le Mage.");
			textLine.Push ("En attendant, tu ferais bien de te reposer, récupérer l'Oeil ne sera pas facile.");
			choices.Push ("Sans doute, oui");
			// Traductions
			//--------------
			textLineEn.Push ("Anyway, I'll contact you soon, you and the Mage.");
			textLineEn.Push ("In the meantime, you should get some sleep. Getting the Eye will not be an easy task.");
			choicesEn.Push ("Probably, yes");
			scriptNPCDial.GetText (textLine, textLineEn);
			scriptNPCDial.GetChoices (choices, choicesEn, endOrJump);
		}
		else if (_select_4 == 6)
		{
			endOrJump.Push (true);
			textLine.Push ("Dès que j'en sais plus, je te re-contacte.");
			textLine.Push ("En attendant, tu ferais bien de te reposer, récupérer l'Oeil ne sera pas facile.");
			choices.Push ("D'accord");
			// Traductions
			//--------------
			textLineEn.Push ("As soon as I know more, I'll contact you again.");
			textLineEn.Push ("In the meantime, you should get some sleep. Getting the Eye will not be an easy task.");
			choicesEn.Push ("Fine");
			scriptNPCDial.GetText (textLine, textLineEn);
			scriptNPCDial.GetChoices (choices, choicesEn, endOrJump);
		}
		else if (_select_4 == 7)
		{
			// Marking the quest as succeeded happens while the block is built, so it reruns
			// whenever block 7 is displayed.
			endOrJump.Push (false);
			textLine.Push ("Ah bah pas trop tôt !");
			scriptNPC.NeedAttention (false);
			Switches.Quest ("Succeed", "[Quest]BourgLePif");
			textLine.Push ("Tu sais depuis combien de temps je t'attends ?!");
			choices.Push ("Mon sablier n'a pas sonné");
			// Traductions
			//--------------
			textLineEn.Push ("Here you are! You took your time!");
			scriptNPC.NeedAttention (false);
			Switches.Quest ("Succeed", "[Quest]BourgLePif");
			textLineEn.Push ("Have you any idea how long I've been waiting here?!");
			choicesEn.Push ("My hourglass has not rung");
			scriptNPCDial.GetText (textLine, textLineEn);
			scriptNPCDial.GetChoices (choices, choicesEn, endOrJump);
		}
		else if (_select_4 == 8)
		{
			endOrJump.Push (false);
			textLine.Push ("Tsss... Maintenant qu'on est là, il va falloir trouver où se cache le prêtre de ce patelin.");
			textLine.Push ("Je suppose qu'il est dans l'église là.");
			choices.Push ("Probable");
			// Traductions
			//--------------
			textLineEn.Push ("*Sigh* Now that we're both here, we'll need to find where the village's priest is hiding.");
			textLineEn.Push ("Probably in that chapel, just there.");
			choicesEn.Push ("Yeah, probably");
			scriptNPCDial.GetText (textLine, textLineEn);
			scriptNPCDial.GetChoices (choices, choicesEn, endOrJump);
		}
		else if (_select_4 == 9)
		{
			// Ending choice: GetReply adds the pretreBourgPif quest and ends on block 10. Later
			// conversations reopen at block 10's check-in.
			endOrJump.Push (true);
			textLine.Push ("Donc toi tu t'occupes de le trouver et de lui tirer les vers du nez.");
			textLine.Push ("Pendant ce temps là je vais faire ma petite enquête dans le village.");
			choices.Push ("Comme d'habitude, je fais tout le boulot...");
			// Traductions
			//--------------
			textLineEn.Push ("So, you find him and find out what he knows...");
			textLineEn.Push ("And I'll investigate around the village.");
			choicesEn.Push ("As usual, I'm doing all the work...");
			scriptNPCDial.GetText (textLine, textLineEn);
			scriptNPCDial.GetChoices (choices, choicesEn, endOrJump);
		}
		else if (_select_4 == 10)
		{
			// Two choices with different outcomes. Choice 0 (flag true) ends and stays on block
			// 10, and choice 1 (flag false) jumps to block 11, which also ends on block 10.
			endOrJump.Push (true);
			endOrJump.Push (false);
			textLine.Push ("Alors ?");
			textLine.Push ("Tu as trouvé ce maudit prêtre ?");
			choices.Push ("J'y travaille...");
			choices.Push ("Et l'enquête dans le village, ça progresse ?");
			// Traductions
			//--------------
			textLineEn.Push ("So?");
			textLineEn.Push ("Did you find that damned priest?");
			choicesEn.Push ("Working on it!");
			choicesEn.Push ("What about the village investigation, any progress?");
			scriptNPCDial.GetText (textLine, textLineEn);
			scriptNPCDial.GetChoices (choices, choicesEn, endOrJump);
		}
		else if (_select_4 == 11)
		{
			endOrJump.Push (true);
			textLine.Push ("Je... Oui, oui ! Bien-sûr... J'enquête un max !");
			textLine.Push ("Je re-fouille cette zone pour être certain de ne rien louper...");
			choices.Push ("Mouais...");
			// Traductions
			//--------------
			textLineEn.Push ("I... err... Yes! Yes, of course! I'm investigating like crazy!");
			textLineEn.Push ("I'm re-investigating this zone, to be absolutely sure not to miss anything...");
			choicesEn.Push ("Meh.");
			scriptNPCDial.GetText (textLine, textLineEn);
			scriptNPCDial.GetChoices (choices, choicesEn, endOrJump);
		}
		else if (_select_4 == 12)
		{
			textLine.Push ("");
			textLine.Push ("");
			// Traductions
			//--------------
			textLineEn.Push ("");
			textLineEn.Push ("");
			scriptNPCDial.GetText (textLine, textLineEn);
			scriptNPCDial.GetChoices (choices, choicesEn, endOrJump);
		}
		else if (_select_4 == 13)
		{
			textLine.Push ("");
			textLine.Push ("");
			// Traductions
			//--------------
			textLineEn.Push ("");
			textLineEn.Push ("");
			scriptNPCDial.GetText (textLine, textLineEn);
			scriptNPCDial.GetChoices (choices, choicesEn, endOrJump);
		}
		else if (_select_4 == 14)
		{
			textLine.Push ("");
			textLine.Push ("");
			// Traductions
			//--------------
			textLineEn.Push ("");
			textLineEn.Push ("");
			scriptNPCDial.GetText (textLine, textLineEn);
			scriptNPCDial.GetChoices (choices, choicesEn, endOrJump);
		}
		else if (_select_4 == 15)
		{
			textLine.Push ("");
			textLine.Push ("");
			// Traductions
			//--------------
			textLineEn.Push ("");
			textLineEn.Push ("");
			scriptNPCDial.GetText (textLine, textLineEn);
			scriptNPCDial.GetChoices (choices, choicesEn, endOrJump);
		}
		else if (_select_4 == 16)
		{
			textLine.Push ("");
			textLine.Push ("");
			// Traductions
			//--------------
			textLineEn.Push ("");
			textLineEn.Push ("");
			scriptNPCDial.GetText (textLine, textLineEn);
			scriptNPCDial.GetChoices (choices, choicesEn, endOrJump);
		}
		else if (_select_4 == 17)
		{
			textLine.Push ("");
			textLine.Push ("");
			// Traductions
			//--------------
			textLineEn.Push ("");
			textLineEn.Push ("");
			scriptNPCDial.GetText (textLine, textLineEn);
			scriptNPCDial.GetChoices (choices, choicesEn, endOrJump);
		}
		else if (_select_4 == 18)
		{
			// Ending choice: GetReply sets fossoyeurCrypteDepop, adds the mageDisparu quest and
			// ends on block 19, which then repeats on every later talk. Block 26 also leads here.
			endOrJump.Push (true);
			textLine.Push ("Je suppose que \"son sablier n'a pas sonné\", lui non plus...");
			textLine.Push ("Je propose que tu ailles l'attendre au village.");
			choices.Push ("Attendre ? Hmm...");
			// Traductions
			//--------------
			textLineEn.Push ("Maybe his \"hourglass didn't ring\" either...");
			textLineEn.Push ("You should wait for him at the village.");
			choicesEn.Push ("Waiting? Erm...");
			scriptNPCDial.GetText (textLine, textLineEn);
			scriptNPCDial.GetChoices (choices, choicesEn, endOrJump);
		}
		else if (_select_4 == 19)
		{
			endOrJump.Push (true);
			textLine.Push ("Toujours pas de mage en vue...");
			textLine.Push ("Tu devrais aller l'attendre au village.");
			choices.Push ("...");
			// Traductions
			//--------------
			textLineEn.Push ("The mage is still not here...");
			textLineEn.Push ("You should wait for him in the village.");
			choicesEn.Push ("...");
			scriptNPCDial.GetText (textLine, textLineEn);
			scriptNPCDial.GetChoices (choices, choicesEn, endOrJump);
		}
		else if (_select_4 == 20)
		{
			textLine.Push ("");
			textLine.Push ("");
			// Traductions
			//--------------
			textLineEn.Push ("");
			textLineEn.Push ("");
			scriptNPCDial.GetText (textLine, textLineEn);
			scriptNPCDial.GetChoices (choices, choicesEn, endOrJump);
		}
		else if (_select_4 == 21)
		{
			endOrJump.Push (false);
			textLine.Push ("* Il applaudit lentement, avec un air très, très, très maussade *");
			// Calls sEmotions directly rather than through this class's guarded SetEmotion
			// wrapper, so this block relies on an Emotions component being present.
			sEmotions.SetEmotion ("angry", false, 3);
			textLine.Push ("BRA... VO...");
			choices.Push ("Hein ?");
			// Traductions
			//--------------
			textLineEn.Push ("* He's slowly clapping, with a very, very, very sulky face *");
			sEmotions.SetEmotion ("angry", false, 3);
			textLineEn.Push ("BRA... VO...");
			choicesEn.Push ("Huh?");
			scriptNPCDial.GetText (textLine, textLineEn);
			scriptNPCDial.GetChoices (choices, choicesEn, endOrJump);
		}
		else if (_select_4 == 22)
		{
			endOrJump.Push (false);
			textLine.Push ("J'arrive... Je vois le prêtre...");
			textLine.Push ("Même pas le temps de lui poser la moindre question... IL EXPLOSE !");
			choices.Push ("C'est peu commun");
			// Traductions
			//--------------
			textLineEn.Push ("I come here... I see the priest...");
			textLineEn.Push ("Not even the time to ask him a single question... HE EXPLODES!");
			choicesEn.Push ("That's unusual");
			scriptNPCDial.GetText (textLine, textLineEn);
			scriptNPCDial.GetChoices (choices, choicesEn, endOrJump);
		}
		else if (_select_4 == 23)
		{
			endOrJump.Push (false);
			textLine.Push ("Et l'Oeil qui volait tranquilement dans son dos... IL EXPLOSE !");
			textLine.Push ("Et comme par hasard tu sors d'un portail magique, l'air décontracté...");
			choices.Push ("Il y a une explication parfaitement logique...");
			// Traductions
			//--------------
			textLineEn.Push ("And the Eye, floating quietly in his back... EXPLODED!");
			textLineEn.Push ("And who do I see, casualy walking out of a magic portal? YOU!");
			choicesEn.Push ("There is a logical explanation to this...");
			scriptNPCDial.GetText (textLine, textLineEn);
			scriptNPCDial.GetChoices (choices, choicesEn, endOrJump);
		}
		else if (_select_4 == 24)
		{
			endOrJump.Push (false);
			textLine.Push ("...");
			textLine.Push ("L'OEIL A EXPLOSÉ ! C'est foutu... Le truc est en mille morceaux...");
			choices.Push ("On pourrait peut-être le recoller ?");
			// Traductions
			//--------------
			textLineEn.Push ("...");
			textLineEn.Push ("THE EYE EXPLODED! It's over... The thing is in thousand pieces...");
			choicesEn.Push ("Maybe we could glue it back?");
			scriptNPCDial.GetText (textLine, textLineEn);
			scriptNPCDial.GetChoices (choices, choicesEn, endOrJump);
		}
		else if (_select_4 == 25)
		{
			endOrJump.Push (false);
			textLine.Push ("Le recoller ? LE RECOLLER ?!");
			textLine.Push ("Pfff...");
			choices.Push ("...");
			// Traductions
			//--------------
			textLineEn.Push ("Glue it back ? GLUE IT BACK?!");
			textLineEn.Push ("*Sigh*");
			choicesEn.Push ("...");
			scriptNPCDial.GetText (textLine, textLineEn);
			scriptNPCDial.GetChoices (choices, choicesEn, endOrJump);
		}
		else if (_select_4 == 26)
		{
			endOrJump.Push (false);
			textLine.Push ("...Hé mais !");
			textLine.Push ("Attends ! Ça pourrait marcher en fait ! Faudrait demander au Mage.");
			choices.Push ("Il était pas censé nous rejoindre au village ?");
			// Traductions
			//--------------
			textLineEn.Push ("Wait!");
			textLineEn.Push ("That could actually work! We need to ask the Mage about it.");
			choicesEn.Push ("Wasn't he supposed to join us in the village?");
			scriptNPCDial.GetText (textLine, textLineEn);
			scriptNPCDial.GetChoices (choices, choicesEn, endOrJump);
		}
		// Runs after whichever branch was taken. Because Jump calls GetText from inside GetReply,
		// the next block is built and the arrays are reset here before control returns to
		// GetReply.
		ClearArrays ();
	}
	
	// Adapter les variables (hop suivant et talkend ou non) aux choix du joueurs
	public virtual void  GetReply ( int choixFait  )
	{
		// Selon le bloc choisi on ajuste les variables selon le choix fait
		int _select_5 = scriptNPCDial.blocDisplayed ;
		// Clears first so the block Jump is about to build does not append to the choices just
		// answered. Example: without InfosMageDebut and choixFait 0, Jump(1) shows block 1. With
		// the switch and choixFait 0, the blank slot was picked, so Jump(0) redisplays block 0.
		if (_select_5 == 0)
		{
			ClearArrays ();
			if (choixFait == 0 && !Switches.HasSwitch ("InfosMageDebut"))
			{
			Jump (1);
			}
			else if (choixFait == 0 && Switches.HasSwitch ("InfosMageDebut"))
			{
			Jump (0);
			}
			// Independent of the first pair of tests, since choixFait can only be 0 or 1 here.
			// With the switch, choixFait 1 goes to block 2. Without it, choixFait 1 is the blank
			// slot and returns to block 0.
			if (choixFait == 1 && Switches.HasSwitch ("InfosMageDebut"))
			{
			Jump (2);
			}
			else if (choixFait == 1 && !Switches.HasSwitch ("InfosMageDebut"))
			{
			Jump (0);
			}
		}
		else if (_select_5 == 1)
		{
			ClearArrays ();
			if (choixFait == 0)
			{
			End (0);
			}
		}
		else if (_select_5 == 2)
		{
			// Block 2 branches: choice 0 (skeptical) leads to block 3, and choice 1 leads to block
			// 4. Both of these jump to block 5, so the two paths join again before the
			// conversation ends.
			ClearArrays ();
			if (choixFait == 0)
			{
			Jump (3);
			}
			if (choixFait == 1)
			{
			Jump (4);
			}
		}
		else if (_select_5 == 3)
		{
			ClearArrays ();
			if (choixFait == 0)
			{
			Jump (5);
			}
		}
		else if (_select_5 == 4)
		{
			ClearArrays ();
			if (choixFait == 0)
			{
			Jump (5);
			}
		}
		else if (_select_5 == 5)
		{
			ClearArrays ();
			if (choixFait == 0)
			{
				// The switch is added before End, so it is already set by the time the dialog
				// closes.
				Switches.AddSwitch ("canLeaveStartZone");
				End (6);
			}
		}
		else if (_select_5 == 6)
		{
			ClearArrays ();
			if (choixFait == 0)
			{
			End (6);
			}
		}
		else if (_select_5 == 7)
		{
			ClearArrays ();
			if (choixFait == 0)
			{
			Jump (8);
			}
		}
		else if (_select_5 == 8)
		{
			ClearArrays ();
			if (choixFait == 0)
			{
			Jump (9);
			}
		}
		else if (_select_5 == 9)
		{
			ClearArrays ();
			if (choixFait == 0)
			{
				Switches.Quest ("Add", "[Quest]pretreBourgPif");
				End (10);
			}
		}
		else if (_select_5 == 10)
		{
			ClearArrays ();
			// The two tests do not overlap, so only one runs. Any other index just clears the
			// arrays, and blocDisplayed stays unchanged.
			if (choixFait == 0)
			{
			End (10);
			}
			if (choixFait == 1)
			{
			Jump (11);
			}
		}
		else if (_select_5 == 11)
		{
			ClearArrays ();
			if (choixFait == 0)
			{
			End (10);
			}
		}
		else if (_select_5 == 12)
		{
			// Blocks 12 to 17 and block 20 only clear the arrays. blocDisplayed is left as it is,
			// so no jump or end follows from these blocks.
			ClearArrays ();
		}
		else if (_select_5 == 13)
		{
			ClearArrays ();
		}
		else if (_select_5 == 14)
		{
			ClearArrays ();
		}
		else if (_select_5 == 15)
		{
			ClearArrays ();
		}
		else if (_select_5 == 16)
		{
			ClearArrays ();
		}
		else if (_select_5 == 17)
		{
			ClearArrays ();
		}
		else if (_select_5 == 18)
		{
			ClearArrays ();
			if (choixFait == 0)
			{
				Switches.AddSwitch ("fossoyeurCrypteDepop");
				Switches.Quest ("Add", "[Quest]mageDisparu");
				End (19);
			}
		}
		else if (_select_5 == 19)
		{
			ClearArrays ();
			if (choixFait == 0)
			{
			End (19);
			}
		}
		else if (_select_5 == 20)
		{
			ClearArrays ();
		}
		else if (_select_5 == 21)
		{
			ClearArrays ();
			if (choixFait == 0)
			{
			Jump (22);
			}
		}
		else if (_select_5 == 22)
		{
			ClearArrays ();
			if (choixFait == 0)
			{
			Jump (23);
			}
		}
		else if (_select_5 == 23)
		{
			ClearArrays ();
			if (choixFait == 0)
			{
			// The emotion is set before Jump, so block 24 is displayed with the sad face already
			// applied. Each of these emotions reverts after the 3 passed as timeBeforeRevertR.
			sEmotions.SetEmotion ("sad", false, 3);
			Jump (24);
			}
		}
		else if (_select_5 == 24)
		{
			ClearArrays ();
			if (choixFait == 0)
			{
			sEmotions.SetEmotion ("angry", false, 3);
			Jump (25);
			}
		}
		else if (_select_5 == 25)
		{
			ClearArrays ();
			if (choixFait == 0)
			{
			sEmotions.SetEmotion ("happy", false, 3);
			Jump (26);
			}
		}
		else if (_select_5 == 26)
		{
			ClearArrays ();
			if (choixFait == 0)
			{
			// Loops back to an earlier block number rather than ending. Block 18's single choice
			// then closes the conversation through End(19).
			Jump (18);
			}
		}
	}
	
	/// <summary>
	/// Assigns new empty arrays instead of emptying the existing ones. The arrays already handed to
	/// NPCDialog are therefore not changed by this call, and the next Push calls go into the fresh
	/// arrays.
	/// </summary>
	public virtual void  ClearArrays ()
	{
		// Clear the arrays
		choices = new UnityScript.Lang.Array() ;
		choicesEn = new UnityScript.Lang.Array() ;
		endOrJump = new UnityScript.Lang.Array() ;
		textLine = new UnityScript.Lang.Array() ;
		textLineEn = new UnityScript.Lang.Array() ;
	}
	
	/// <summary>
	/// Changes the block and builds it in the same call, so the new text and choices are passed to
	/// NPCDialog before GetReply returns. Example: answering block 21 with choice 0 sets
	/// blocDisplayed to 22 and immediately shows its lines.
	/// </summary>
	public virtual void  Jump ( int nextHop  )
	{
		// Saute vers le bloc nextHop et affiche son texte
		scriptNPCDial.blocDisplayed = nextHop;
		GetText ();
	}
	
	/// <summary>
	/// Hides the dialog, then stores nextHop as the block the following conversation will open on.
	/// Example: End(10) after block 11 means the next talk shows block 10's check-in again. The
	/// arrays are cleared so nothing from this exchange carries into the next conversation.
	/// </summary>
	public virtual void  End ( int nextHop  )
	{
		scriptNPCDial.Display (false);
		scriptNPCDial.blocDisplayed = nextHop;
		ClearArrays ();
	}
	
	public virtual void  Main ()
	{
	}
}
