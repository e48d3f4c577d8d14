/*
 * Runs one NPC's branching conversation as a set of numbered blocks, each giving two lines of text
 * and up to four reply choices in French and English. NPCDialog holds the current block in
 * blocDisplayed. GetText fills five parallel arrays for that block, hands them to NPCDialog's
 * GetText and GetChoices, then resets them. When the player picks a reply, GetReply routes on the
 * same block number and the chosen index. It either calls Jump to set a new block and rebuild its
 * text at once, or End to hide the dialog and set blocDisplayed to the block kept for later. Quest
 * progress lives in the player's Switches and Inventory, which gate some choices and are updated
 * by some replies.
 */
using Boo.Lang;
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using UnityEngine;
using UnityEngine.Scripting;
using UnityEngine.UI;
using UnityScript.Lang;

/// <summary>
/// Must sit on a GameObject with NPCDialog, Emotions, NPC and Stats, which Start looks up by type.
/// The replies in blocks 5 and 15 also fetch Trigger and InstantiateItem from the same object.
/// </summary>
[Serializable]
[AddComponentMenu("Scripts/- Dialogues/Sorcerer_Artisan")]
public class Sorcerer_Artisan : MonoBehaviour
{
	/// <summary>
	/// The player's switch store, fetched lazily by GetPlayer. It gates optional choices through
	/// HasSwitch and records quest progress through AddSwitch and Quest.
	/// </summary>
	private Switches Switches;

	/// <summary>
	/// Dialog box that owns blocDisplayed and receives the arrays built here; every Jump and End
	/// goes through it.
	/// </summary>
	private NPCDialog scriptNPCDial;

	/// <summary>
	/// May be absent; both SetEmotion overloads then print a warning instead of calling it.
	/// </summary>
	private Emotions sEmotions;

	private NPC scriptNPC;

	private Stats sStats;

	/// <summary>
	/// Player inventory, fetched together with Switches; block 10 both counts and spends its wooden
	/// scraps.
	/// </summary>
	private Inventory Inventaire;

	/// <summary>
	/// Text lines of the current block, two per block. The French line in textLine and its English
	/// line in textLineEn share an index.
	/// </summary>
	private UnityScript.Lang.Array textLine = new UnityScript.Lang.Array();

	private UnityScript.Lang.Array textLineEn = new UnityScript.Lang.Array();

	private int choixFait;

	public int numberOfChoicesMax = 4;

	/// <summary>
	/// Reply labels of the current block, with French and English kept at matching indices. That
	/// index is what GetReply later receives as choixFait.
	/// </summary>
	private UnityScript.Lang.Array choices = new UnityScript.Lang.Array();

	private UnityScript.Lang.Array choicesEn = new UnityScript.Lang.Array();

	/// <summary>
	/// One bool per choice, pushed in the same order as choices. In every block, the choices marked
	/// true are exactly those whose GetReply branch calls End, and the false ones call Jump. Keep
	/// all three arrays aligned when adding a choice.
	/// </summary>
	private UnityScript.Lang.Array endOrJump = new UnityScript.Lang.Array();

	/// <summary>
	/// Only created in the editor, where it marks that Start has run; Update re-runs Start whenever
	/// it is null.
	/// </summary>
	private UnityScript.Lang.Array arrRefresh;

	/// <summary>
	/// Caches the sibling components and registers this script with NPCDialog as its sDialogue, so
	/// scriptNPCDial has to be fetched before that assignment. The player's components are not
	/// fetched here but on the first GetText.
	/// </summary>
	public virtual void Start()
	{
		scriptNPCDial = (NPCDialog)GetComponent(typeof(NPCDialog));
		sEmotions = (Emotions)GetComponent(typeof(Emotions));
		scriptNPCDial.sDialogue = this;
		scriptNPC = (NPC)GetComponent(typeof(NPC));
		sStats = (Stats)GetComponent(typeof(Stats));
		if (Application.isEditor)
		{
			arrRefresh = new UnityScript.Lang.Array();
		}
	}

	/// <summary>
	/// Outside the editor the condition is false, so this does nothing in builds. In the editor, a
	/// null arrRefresh makes it fetch the component references again by calling Start.
	/// </summary>
	public virtual void Update()
	{
		if (Application.isEditor && arrRefresh == null)
		{
			Start();
		}
	}

	/// <summary>
	/// Delayed variant: Emotions.SetEmotion runs as a coroutine owned by this component. It stops
	/// if this GameObject is deactivated or this component is destroyed.
	/// </summary>
	public virtual void SetEmotion(float wait, string nameR, bool setAsDefault, float timeBeforeRevertR)
	{
		if (!sEmotions)
		{
			MonoBehaviour.print(name + " n'a pas de script Emotions.js");
		}
		else
		{
			StartCoroutine(sEmotions.SetEmotion(wait, nameR, setAsDefault, timeBeforeRevertR));
		}
	}

	/// <summary>
	/// Immediate variant, called directly on Emotions; block 18 uses it with "happy", false and 3f.
	/// </summary>
	public virtual void SetEmotion(string nameR, bool setAsDefault, float timeBeforeRevertR)
	{
		if (!sEmotions)
		{
			MonoBehaviour.print(name + " n'a pas de script Emotions.js");
		}
		else
		{
			sEmotions.SetEmotion(nameR, setAsDefault, timeBeforeRevertR);
		}
	}

	/// <summary>
	/// Finds the object tagged Player and caches its Switches, looked up by type name string, and
	/// its Inventory, looked up by type. GetText calls it again whenever either reference is
	/// missing.
	/// </summary>
	public virtual void GetPlayer()
	{
		GameObject gameObject = GameObject.FindGameObjectWithTag("Player");
		Switches = (Switches)gameObject.GetComponent("Switches");
		Inventaire = (Inventory)gameObject.GetComponent(typeof(Inventory));
	}

	public virtual void GetText()
	{
		// Unity's bool conversion also treats a destroyed component as missing. Both references
		// are re-fetched if either one is null or destroyed.
		if (!Switches || !Inventaire)
		{
			GetPlayer();
		}
		// Each case fills the arrays for one block and passes them on. A block number outside 0 to
		// 29 matches no case, so NPCDialog receives nothing new and the arrays are only reset
		// below.
		switch (scriptNPCDial.blocDisplayed)
		{
		case 0:
			endOrJump.Push(false);
			textLine.Push("Je suis libre !");
			textLine.Push("Merci ! Merci !");
			choices.Push("Comment vous vous êtes retrouvé ici ?");
			textLineEn.Push("FREEEEE!");
			textLineEn.Push("Thank you! Thank you!");
			choicesEn.Push("How did you end up here?");
			scriptNPCDial.GetText(textLine, textLineEn);
			scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);
			break;
		case 1:
			endOrJump.Push(false);
			textLine.Push("Assez stupidement je dois dire...");
			textLine.Push("Je collectais des restes d'équipement dans ce puits pour fabriquer des trucs avec...");
			choices.Push("...");
			textLineEn.Push("Frankly, quite stupidly...");
			textLineEn.Push("I was looking for equipment scraps, to craft some stuff from it...");
			choicesEn.Push("...");
			scriptNPCDial.GetText(textLine, textLineEn);
			scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);
			break;
		case 2:
			// Both choices lead on (to block 3 or block 4), and both of those blocks rejoin at
			// block 5.
			endOrJump.Push(false);
			endOrJump.Push(false);
			textLine.Push("...puis j'ai été surpris par un de ces affreux zombies.");
			textLine.Push("Je me suis réfugié dans cette cellule puis j'ai lancé une pierre là-bas pour refermer la herse.");
			choices.Push("Joli lancer !");
			choices.Push("Pas très malin ça");
			textLineEn.Push("...then, one of those stupid zombies took me by surprise.");
			textLineEn.Push("I took refuge in this cell, and threw a stone on that target to close the harrow.");
			choicesEn.Push("Nice throw!");
			choicesEn.Push("Not very clever");
			scriptNPCDial.GetText(textLine, textLineEn);
			scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);
			break;
		case 3:
			endOrJump.Push(false);
			textLine.Push("Merci. Cela dit dans la précipitation je n'ai pas pensé aux conséquences.");
			textLine.Push("Heureusement que t'étais là pour ré-ouvrir la herse.");
			choices.Push("Hé oui !");
			textLineEn.Push("Thank you. But in my haste, I didn't think about the consequences.");
			textLineEn.Push("Luckily, you were there to open up that damn harrow.");
			choicesEn.Push("Yeah");
			scriptNPCDial.GetText(textLine, textLineEn);
			scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);
			break;
		case 4:
			endOrJump.Push(false);
			textLine.Push("C'était ça ou bien me jeter dans la lave...");
			textLine.Push("Je pense que j'ai fait le bon choix !");
			choices.Push("Oui");
			textLineEn.Push("Either that or throw myself into lava...");
			textLineEn.Push("I think I made the right choice!");
			choicesEn.Push("Probably");
			scriptNPCDial.GetText(textLine, textLineEn);
			scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);
			break;
		case 5:
			// The only choice ends the talk; GetReply for block 5 adds the workshop quest and
			// leaves blocDisplayed at 6.
			endOrJump.Push(true);
			textLine.Push("Bon, je vais remonter maintenant.");
			textLine.Push("Viens me voir dans mon atelier quand tu passeras à l'auberge. Je travaille à la cave.");
			choices.Push("D'accord !");
			textLineEn.Push("Well, I'll get back up, now.");
			textLineEn.Push("Come see me in my workshop when you get back to the inn. I work in the basement.");
			choicesEn.Push("Will do!");
			scriptNPCDial.GetText(textLine, textLineEn);
			scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);
			break;
		case 6:
			// Shown after the rescue ends; its single choice closes again on block 6.
			endOrJump.Push(true);
			textLine.Push("Pffft...");
			textLine.Push("J'ai vraiment eu chaud cette fois.");
			choices.Push("A plus tard !");
			textLineEn.Push("Phew!");
			textLineEn.Push("It was a close shave, this time.");
			choicesEn.Push("See you!");
			scriptNPCDial.GetText(textLine, textLineEn);
			scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);
			break;
		case 7:
			endOrJump.Push(false);
			endOrJump.Push(false);
			textLine.Push("Ah !");
			textLine.Push("Tu t'en es sorti vivant, super !");
			choices.Push("Ben oui...");
			// The second choice only appears while the sewer-lever quest switch is set and the
			// scrap request switch is not. Otherwise a single space is pushed, so the choice count
			// and indices stay the same. GetReply re-checks the same condition, and picking the
			// placeholder just redisplays block 7.
			if (Switches.HasSwitch("[Quest]levierEgouts") && !Switches.HasSwitch("queteDebrisLevier"))
			{
				choices.Push("Ouais, malheureusement la suite du chemin est bloquée");
			}
			else
			{
				choices.Push(" ");
			}
			textLineEn.Push("Hey!");
			textLineEn.Push("You survived, great!");
			choicesEn.Push("Of course I did...");
			// Same test as above, repeated so the English list matches the French one index for
			// index.
			if (Switches.HasSwitch("[Quest]levierEgouts") && !Switches.HasSwitch("queteDebrisLevier"))
			{
				choicesEn.Push("Yeah, sadly, I can't go any further...");
			}
			else
			{
				choicesEn.Push(" ");
			}
			scriptNPCDial.GetText(textLine, textLineEn);
			scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);
			break;
		case 8:
			endOrJump.Push(false);
			textLine.Push("T'essayes d'aller dans les égoûts ?");
			textLine.Push("Tout tombe en ruines dans ces vieux souterrains.");
			choices.Push("Oui, il faudrait réparer le levier d'ouverture");
			textLineEn.Push("Are you trying to get to the sewers?");
			textLineEn.Push("Everything's falling appart in these old tunnels.");
			choicesEn.Push("Yes, but the lever would need some repair to open the door");
			scriptNPCDial.GetText(textLine, textLineEn);
			scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);
			break;
		case 9:
			endOrJump.Push(false);
			textLine.Push("Oh oh ?! La réparation c'est mon rayon !");
			textLine.Push("Bon, par contre il faudrait que tu me procures la matière première. J'en ai ma claque des donjons.");
			choices.Push("D'accord, de quoi as tu besoin ?");
			textLineEn.Push("Oh!? Reparing stuff, that's my thing!");
			textLineEn.Push("But you'd have to get me the material, I'm sick of dungeons.");
			choicesEn.Push("Cool, what do you need?");
			scriptNPCDial.GetText(textLine, textLineEn);
			scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);
			break;
		case 10:
			endOrJump.Push(false);
			// The middle choice closes the talk on block 10 itself, so the player comes back to
			// this scrap request.
			endOrJump.Push(true);
			endOrJump.Push(false);
			textLine.Push("Juste un peu de bois devrait suffire à réparer ce levier.");
			textLine.Push("Apporte moi quatre débris de bois et je te fabrique ça !");
			choices.Push("Où est-ce que je peux trouver ça ?");
			choices.Push("D'accord.");
			// Example: with 4 or more scrapBois the third choice offers the delivery. With 3, a
			// blank is shown, and GetReply sends index 2 back to block 10. The count is read fresh
			// in GetReply rather than cached.
			if (Inventaire.CountItems("scrapBois") >= 4)
			{
				choices.Push("C'est bon, j'ai les débris !");
			}
			else
			{
				choices.Push(" ");
			}
			textLineEn.Push("Some wood should be enough to fix that lever.");
			textLineEn.Push("Bring me four wooden scraps and I'll make it for you!");
			choicesEn.Push("Where can I find those scraps?");
			choicesEn.Push("Fine");
			if (Inventaire.CountItems("scrapBois") >= 4)
			{
				choicesEn.Push("Done! I've got the scraps");
			}
			else
			{
				choicesEn.Push(" ");
			}
			scriptNPCDial.GetText(textLine, textLineEn);
			scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);
			break;
		case 11:
			// The first choice closes on block 10. The second explains the saw through block 12,
			// which continues to block 25.
			endOrJump.Push(true);
			endOrJump.Push(false);
			textLine.Push("D'habitude je vais en chercher sous le puits. Je sais pas s'il en reste encore.");
			textLine.Push("Sinon tu peux aussi recycler ton équipement avec ma scie.");
			choices.Push("D'accord, je vais chercher ça");
			choices.Push("Comment fonctionne la scie?");
			textLineEn.Push("Usually, I look in the caves, under the well. I do not know if there's any left.");
			textLineEn.Push("But you could also recycle your old equipment, with my saw.");
			choicesEn.Push("Alright, I'll do that");
			choicesEn.Push("How do I use the saw?");
			scriptNPCDial.GetText(textLine, textLineEn);
			scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);
			break;
		case 12:
			// Same text as block 26; only the routing differs. Block 12 continues to 25 and closes
			// on block 10, while block 26 continues to 27 and closes on block 18.
			endOrJump.Push(false);
			textLine.Push("Lance simplement les objets dont tu n'as plus besoin sur la scie.");
			textLine.Push("Attention, ils ne donnent pas tous la même quantité ni le même type de débris.");
			choices.Push("C'est noté");
			textLineEn.Push("Just throw the things you don't need on the saw.");
			textLineEn.Push("Be careful, not every piece of equipment gives the same amount, or even type of scrap. ");
			choicesEn.Push("Noted");
			scriptNPCDial.GetText(textLine, textLineEn);
			scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);
			break;
		case 13:
			endOrJump.Push(true);
			endOrJump.Push(false);
			textLine.Push("Encore merci pour le sauvetage en tout cas.");
			textLine.Push("Hésite pas s'il te faut quoi que ce soit !");
			choices.Push("D'accord");
			// Same conditional choice as block 7, but here the placeholder redisplays block 13.
			if (Switches.HasSwitch("[Quest]levierEgouts") && !Switches.HasSwitch("queteDebrisLevier"))
			{
				choices.Push("J'ai un soucis dans les souterrains. La suite du chemin est bloquée");
			}
			else
			{
				choices.Push(" ");
			}
			textLineEn.Push("Thanks again for the rescue by the way.");
			textLineEn.Push("Don't hesitate if you need anything.");
			choicesEn.Push("Yeah");
			if (Switches.HasSwitch("[Quest]levierEgouts") && !Switches.HasSwitch("queteDebrisLevier"))
			{
				choicesEn.Push("There's a problem under the well. I can't go any further...");
			}
			else
			{
				choicesEn.Push(" ");
			}
			scriptNPCDial.GetText(textLine, textLineEn);
			scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);
			break;
		case 14:
			// Block 13 closes on this block, which offers the same conditional lever choice; its
			// placeholder redisplays block 14.
			endOrJump.Push(true);
			endOrJump.Push(false);
			textLine.Push("* Il est occupé à travailler *");
			textLine.Push("Hé !");
			choices.Push("Hey !");
			if (Switches.HasSwitch("[Quest]levierEgouts") && !Switches.HasSwitch("queteDebrisLevier"))
			{
				choices.Push("J'ai un soucis dans les souterrains. La suite du chemin est bloquée");
			}
			else
			{
				choices.Push(" ");
			}
			textLineEn.Push("* He's busy *");
			textLineEn.Push("Hey!");
			choicesEn.Push("Hé !");
			if (Switches.HasSwitch("[Quest]levierEgouts") && !Switches.HasSwitch("queteDebrisLevier"))
			{
				choicesEn.Push("There's a problem under the well. I can't go any further...");
			}
			else
			{
				choicesEn.Push(" ");
			}
			scriptNPCDial.GetText(textLine, textLineEn);
			scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);
			break;
		case 15:
			endOrJump.Push(false);
			textLine.Push("Super !");
			textLine.Push("Laisse moi une petite seconde et je te fabrique ce levier.");
			choices.Push("[Attendre qu'il termine]");
			textLineEn.Push("Great!");
			textLineEn.Push("Give me one sec' and I'll make that lever.");
			choicesEn.Push("[Wait a few minutes]");
			scriptNPCDial.GetText(textLine, textLineEn);
			scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);
			break;
		case 16:
			// Blocks 16 and 17 form a short chain: 16 leads into 17, whose only choice closes the
			// talk on block 18.
			endOrJump.Push(false);
			textLine.Push("Et voilà !");
			textLine.Push("Et en allant là-dessous... Fais très attention à...");
			choices.Push("Oui ?");
			textLineEn.Push("Here you go!");
			textLineEn.Push("Oh! If you go to the sewers, be very careful to...");
			choicesEn.Push("Yes?");
			scriptNPCDial.GetText(textLine, textLineEn);
			scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);
			break;
		case 17:
			endOrJump.Push(true);
			textLine.Push("À ne pas revenir me parler sans avoir pris de douche...");
			textLine.Push("Je suis sérieux !");
			choices.Push("Oui, oui, c'est ça...");
			textLineEn.Push("...not talk to me again before you take a shower!");
			textLineEn.Push("I'm serious!");
			choicesEn.Push("*Sigh* Yeah, yeah...");
			scriptNPCDial.GetText(textLine, textLineEn);
			scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);
			break;
		case 18:
			// Workshop menu. Blocks 17, 21, 27 and 29 close on it. Its four choices are the most
			// any block pushes, equal to numberOfChoicesMax's default.
			endOrJump.Push(true);
			endOrJump.Push(false);
			endOrJump.Push(false);
			endOrJump.Push(false);
			textLine.Push("Hé !");
			textLine.Push("Qu'est-ce qui t'amène dans mon antre ?");
			choices.Push("Rien, je passais simplement");
			choices.Push("Rappelle-moi comment fonctionne la scie circulaire");
			choices.Push("Tu peux m'apprendre à fabriquer des objets ?");
			choices.Push("Tu peux m'apprendre a réparer des objets ?");
			textLineEn.Push("Hey!");
			textLineEn.Push("What brings you to my den?");
			choicesEn.Push("I'm just here to say \"hi\"");
			choicesEn.Push("How do I use that saw, again?");
			choicesEn.Push("Can you teach me how to craft things?");
			choicesEn.Push("Can you teach me how to fix my equipment?");
			scriptNPCDial.GetText(textLine, textLineEn);
			scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);
			break;
		case 19:
			// Start of the crafting explanation chain 19, 20, 21, which closes on block 18; block
			// 29 can also lead back here.
			endOrJump.Push(false);
			textLine.Push("Pas de soucis !");
			textLine.Push("*Il se lance dans de longues explications techniques sur la courbure du bois, la résistance à la chaleur de différents métaux, etc...*");
			choices.Push("...");
			textLineEn.Push("Sure!");
			textLineEn.Push("*He starts some long and technical explanations about wood curvature, metal heat resistance and stuff*");
			choicesEn.Push("...");
			scriptNPCDial.GetText(textLine, textLineEn);
			scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);
			break;
		case 20:
			endOrJump.Push(false);
			textLine.Push("*Dans l'inventaire, tu peux accèder à l'onglet de craft en cliquant sur l'icone de marteau et d'enclume.*");
			textLine.Push("*Cette icône est située tout en haut de l'onglet d'équipement, à gauche de l'écran.*");
			choices.Push("Oh ! Je vois. Merci !");
			textLineEn.Push("*In your inventory, you can access the craft tab by clicking the hammer and anvil icon.*");
			textLineEn.Push("*This icon is located on top of the equipment tab, on the left of the screen.*");
			choicesEn.Push("Oh! I see. Thanks!");
			scriptNPCDial.GetText(textLine, textLineEn);
			scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);
			break;
		case 21:
			endOrJump.Push(true);
			textLine.Push("J'espère que ça t'aidera.");
			textLine.Push("Viens me voir si tu as besoin de quoi que ce soit d'autre.");
			choices.Push("Je n'y manquerai pas");
			textLineEn.Push("Hope that will help!");
			textLineEn.Push("Come see me if you need anything else.");
			choicesEn.Push("I will");
			scriptNPCDial.GetText(textLine, textLineEn);
			scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);
			break;
		case 22:
			// Blocks 22 to 24 push only empty text lines and no choices or endOrJump entries, and
			// GetReply only clears for them. No branch in GetReply jumps to them.
			textLine.Push(string.Empty);
			textLine.Push(string.Empty);
			textLineEn.Push(string.Empty);
			textLineEn.Push(string.Empty);
			scriptNPCDial.GetText(textLine, textLineEn);
			scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);
			break;
		case 23:
			textLine.Push(string.Empty);
			textLine.Push(string.Empty);
			textLineEn.Push(string.Empty);
			textLineEn.Push(string.Empty);
			scriptNPCDial.GetText(textLine, textLineEn);
			scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);
			break;
		case 24:
			textLine.Push(string.Empty);
			textLine.Push(string.Empty);
			textLineEn.Push(string.Empty);
			textLineEn.Push(string.Empty);
			scriptNPCDial.GetText(textLine, textLineEn);
			scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);
			break;
		case 25:
			// Reached from block 12, the end of the first saw explanation; closing here marks the
			// quest succeeded and returns to block 10.
			endOrJump.Push(true);
			textLine.Push("Le nombre de débris qu'un objet donnera est noté dans sa description.");
			textLine.Push("Pour le type par contre, faudra que tu réfléchisses un peu par toi-même.");
			choices.Push("D'accord. Merci");
			textLineEn.Push("You can see how much scrap you'll get from an item in its description.");
			textLineEn.Push("But to know which type of scrap you'll get, you'll have to use your brain... a little.");
			choicesEn.Push("I see. Thanks");
			scriptNPCDial.GetText(textLine, textLineEn);
			scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);
			break;
		case 26:
			endOrJump.Push(false);
			textLine.Push("Lance simplement les objets dont tu n'as plus besoin sur la scie.");
			textLine.Push("Attention, ils ne donnent pas tous la même quantité ni le même type de débris.");
			choices.Push("C'est noté");
			textLineEn.Push("Just throw the things you don't need on the saw.");
			textLineEn.Push("Be careful, not every piece of equipment gives the same amount, or even type of scrap. ");
			choicesEn.Push("Noted");
			scriptNPCDial.GetText(textLine, textLineEn);
			scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);
			break;
		case 27:
			endOrJump.Push(true);
			textLine.Push("Le nombre de débris qu'un objet donnera est noté dans sa description.");
			textLine.Push("Pour le type par contre, faudra que tu réfléchisses un peu par toi-même.");
			choices.Push("D'accord. Merci");
			textLineEn.Push("You can see how much scrap you'll get from an item in its description.");
			textLineEn.Push("But to know which type of scrap you'll get, you'll have to use your brain... a little.");
			choicesEn.Push("I see. Thanks");
			scriptNPCDial.GetText(textLine, textLineEn);
			scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);
			break;
		case 28:
			endOrJump.Push(false);
			textLine.Push("Commence par lâcher l'objet au sol. Puis, s'il est fait en cuir ou en tissu, utilise des outils de couture dessus.");
			textLine.Push("Si c'est un objet en bois, en métal ou autre, frappe dessus avec un marteau.");
			choices.Push("D'accord");
			textLineEn.Push("Drop the item on the floor. Then, if it's made of fabric, leather,... use sewing tools on it.");
			textLineEn.Push("If it's made of metal, wood, bone,... just strike it with a repairing hammer.");
			choicesEn.Push("Okay");
			scriptNPCDial.GetText(textLine, textLineEn);
			scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);
			break;
		case 29:
			// The first choice closes on the workshop menu. The second goes to block 19 for the
			// crafting-tab explanation.
			endOrJump.Push(true);
			endOrJump.Push(false);
			textLine.Push("Au fait, tu peux fabriquer ces outils depuis la fenêtre de craft de ton inventaire.");
			textLine.Push("Ça devrait t'être utile.");
			choices.Push("Cool !");
			choices.Push("Tu peux m'expliquer comment faire ?");
			textLineEn.Push("You can build those tools from the craft window of your inventory, by the way.");
			textLineEn.Push("That should help you.");
			choicesEn.Push("Great!");
			choicesEn.Push("Can you teach me how to do that?");
			scriptNPCDial.GetText(textLine, textLineEn);
			scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);
			break;
		}
		// Runs after every case so the next block starts from empty arrays. Fresh instances are
		// assigned, so this class never changes the arrays already handed to NPCDialog.
		ClearArrays();
	}

	/// <summary>
	/// Routes the player's pick for the block currently in blocDisplayed. Every case clears first,
	/// then makes at most one Jump or End call. An index with no branch leaves the block unchanged
	/// and builds nothing new.
	/// </summary>
	public virtual void GetReply(int choixFait)
	{
		switch (scriptNPCDial.blocDisplayed)
		{
		case 0:
			ClearArrays();
			if (choixFait == 0)
			{
				Jump(1);
			}
			break;
		case 1:
			ClearArrays();
			if (choixFait == 0)
			{
				Jump(2);
			}
			break;
		case 2:
			ClearArrays();
			if (choixFait == 0)
			{
				Jump(3);
			}
			if (choixFait == 1)
			{
				Jump(4);
			}
			break;
		case 3:
			ClearArrays();
			if (choixFait == 0)
			{
				Jump(5);
			}
			break;
		case 4:
			ClearArrays();
			if (choixFait == 0)
			{
				Jump(5);
			}
			break;
		case 5:
			ClearArrays();
			if (choixFait == 0)
			{
				// Block 5 is the only place the workshop quest is added. Later Succeed calls for
				// it come from blocks 10, 11, 12, 13, 17 and 25. The rope switch is recorded here
				// before the dialog closes.
				Switches.Quest("Add", "[Quest]AllerVoirArtisan");
				((Trigger)GetComponent(typeof(Trigger))).Use();
				((Stats)(GameObject.FindGameObjectWithTag("Player").GetComponent(typeof(Stats)) as Stats)).Blink();
				Switches.AddSwitch("cordePuitSorcererMise");
				StartCoroutine(((Trigger)(GetComponent(typeof(Trigger)) as Trigger)).Start());
				End(6);
			}
			break;
		case 6:
			ClearArrays();
			if (choixFait == 0)
			{
				End(6);
			}
			break;
		case 7:
			ClearArrays();
			if (choixFait == 0)
			{
				Jump(13);
			}
			// The two branches test exact opposites, so choice 1 always goes somewhere: to block 8
			// if the lever request is pending, otherwise back to block 7.
			if (choixFait == 1 && Switches.HasSwitch("[Quest]levierEgouts") && !Switches.HasSwitch("queteDebrisLevier"))
			{
				Jump(8);
			}
			else if (choixFait == 1 && (!Switches.HasSwitch("[Quest]levierEgouts") || Switches.HasSwitch("queteDebrisLevier")))
			{
				Jump(7);
			}
			break;
		case 8:
			ClearArrays();
			if (choixFait == 0)
			{
				// Once this switch is set, the lever condition in blocks 7, 13 and 14 stays false,
				// so their second choice becomes a placeholder from then on.
				Switches.AddSwitch("queteDebrisLevier");
				Jump(9);
			}
			break;
		case 9:
			ClearArrays();
			if (choixFait == 0)
			{
				Jump(10);
			}
			break;
		case 10:
			ClearArrays();
			if (choixFait == 0)
			{
				Jump(11);
			}
			if (choixFait == 1)
			{
				// Closing on block 10 keeps the scrap request as the resume point until the scraps
				// are delivered.
				Switches.Quest("Succeed", "[Quest]AllerVoirArtisan");
				End(10);
			}
			// The inventory is counted again here. Example: with 6 scraps, 4 are removed (2
			// remain) and the craft starts at block 15. With fewer than 4, block 10 is shown
			// again.
			if (choixFait == 2 && Inventaire.CountItems("scrapBois") >= 4)
			{
				Inventaire.Remove("scrapBois", 4);
				Jump(15);
			}
			else if (choixFait == 2 && Inventaire.CountItems("scrapBois") < 4)
			{
				Jump(10);
			}
			break;
		case 11:
			ClearArrays();
			if (choixFait == 0)
			{
				Switches.Quest("Succeed", "[Quest]AllerVoirArtisan");
				End(10);
			}
			if (choixFait == 1)
			{
				Jump(12);
			}
			break;
		case 12:
			ClearArrays();
			if (choixFait == 0)
			{
				Switches.Quest("Succeed", "[Quest]AllerVoirArtisan");
				Jump(25);
			}
			break;
		case 13:
			ClearArrays();
			if (choixFait == 0)
			{
				Switches.Quest("Succeed", "[Quest]AllerVoirArtisan");
				End(14);
			}
			if (choixFait == 1 && Switches.HasSwitch("[Quest]levierEgouts") && !Switches.HasSwitch("queteDebrisLevier"))
			{
				Jump(8);
			}
			else if (choixFait == 1 && (!Switches.HasSwitch("[Quest]levierEgouts") || Switches.HasSwitch("queteDebrisLevier")))
			{
				Jump(13);
			}
			break;
		case 14:
			ClearArrays();
			if (choixFait == 0)
			{
				End(14);
			}
			if (choixFait == 1 && Switches.HasSwitch("[Quest]levierEgouts") && !Switches.HasSwitch("queteDebrisLevier"))
			{
				Jump(8);
			}
			else if (choixFait == 1 && (!Switches.HasSwitch("[Quest]levierEgouts") || Switches.HasSwitch("queteDebrisLevier")))
			{
				Jump(14);
			}
			break;
		case 15:
			ClearArrays();
			// The scraps were already removed in block 10. Here Blink is called on the player's
			// Stats and InstantiateItem.CreateChoice(0) runs before block 16 is shown.
			if (choixFait == 0)
			{
				((Stats)(GameObject.FindGameObjectWithTag("Player").GetComponent(typeof(Stats)) as Stats)).Blink();
				((InstantiateItem)GetComponent(typeof(InstantiateItem))).CreateChoice(0);
				Jump(16);
			}
			break;
		case 16:
			ClearArrays();
			if (choixFait == 0)
			{
				Jump(17);
			}
			break;
		case 17:
			ClearArrays();
			if (choixFait == 0)
			{
				Switches.Quest("Succeed", "[Quest]AllerVoirArtisan");
				// After the lever is made, blocDisplayed is left at 18, the workshop menu.
				End(18);
			}
			break;
		case 18:
			ClearArrays();
			if (choixFait == 0)
			{
				End(18);
			}
			if (choixFait == 1)
			{
				// The emotion is set before the jump, so it starts as the saw explanation in block
				// 26 appears.
				SetEmotion("happy", false, 3f);
				Jump(26);
			}
			if (choixFait == 2)
			{
				Jump(19);
			}
			if (choixFait == 3)
			{
				Jump(28);
			}
			break;
		case 19:
			ClearArrays();
			if (choixFait == 0)
			{
				Jump(20);
			}
			break;
		case 20:
			ClearArrays();
			if (choixFait == 0)
			{
				Jump(21);
			}
			break;
		case 21:
			ClearArrays();
			if (choixFait == 0)
			{
				End(18);
			}
			break;
		case 22:
			ClearArrays();
			break;
		case 23:
			ClearArrays();
			break;
		case 24:
			ClearArrays();
			break;
		case 25:
			ClearArrays();
			if (choixFait == 0)
			{
				Switches.Quest("Succeed", "[Quest]AllerVoirArtisan");
				End(10);
			}
			break;
		case 26:
			ClearArrays();
			if (choixFait == 0)
			{
				Jump(27);
			}
			break;
		case 27:
			ClearArrays();
			if (choixFait == 0)
			{
				End(18);
			}
			break;
		case 28:
			ClearArrays();
			if (choixFait == 0)
			{
				Jump(29);
			}
			break;
		case 29:
			ClearArrays();
			if (choixFait == 0)
			{
				End(18);
			}
			if (choixFait == 1)
			{
				Jump(19);
			}
			break;
		}
	}

	/// <summary>
	/// Replaces all five arrays with empty ones. GetReply calls it before routing so that Jump's
	/// GetText starts empty, and End calls it as well.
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
	/// Continues the conversation: it sets the new block and immediately builds and sends its text
	/// and choices. Passing the current block number redisplays that block, which is how
	/// placeholder choices and block 10's short-scrap case refresh.
	/// </summary>
	public virtual void Jump(int nextHop)
	{
		scriptNPCDial.blocDisplayed = nextHop;
		GetText();
	}

	/// <summary>
	/// Closes the conversation: it hides the dialog, then leaves blocDisplayed at nextHop without
	/// building its text. End(6), End(10), End(14) and End(18) choose where the conversation
	/// resumes.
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
