/*
 * Supplies the branching dialogue for one NPC. An NPCDialog on the same GameObject holds the
 * current block index, blocDisplayed, which this component both reads and writes. GetText pushes
 * the current block's two French lines, two English lines, one choice per language and one end
 * flag into the arrays, hands them to NPCDialog, then resets them. GetReply maps the picked choice
 * to a next block: Jump sets the index and rebuilds the text at once, while End hides the dialogue
 * and stores the block for the next conversation. Start must run first because it caches the
 * components and registers this script with NPCDialog.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
[AddComponentMenu("Scripts/- Dialogues/Sorcerer_mageDebutJeu")]
public class Sorcerer_mageDebutJeu : MonoBehaviour
{
	/// <summary>
	/// Player-side component, looked up lazily by GetPlayer; GetReply uses it to add story switches
	/// and to change quest states.
	/// </summary>
	private Switches Switches;

	/// <summary>
	/// Dialogue driver on this object. Its blocDisplayed field is the shared cursor that GetText
	/// and GetReply branch on, and that Jump and End move.
	/// </summary>
	private NPCDialog scriptNPCDial;

	/// <summary>
	/// May be null when the object has no Emotions component; both SetEmotion overloads check for
	/// that before using it.
	/// </summary>
	private Emotions sEmotions;

	private NPC scriptNPC;

	private Stats sStats;

	/// <summary>
	/// Fetched with Switches in GetPlayer. In this class it is only tested in GetText to decide
	/// whether the player lookup must be redone.
	/// </summary>
	private Inventory Inventaire;

	/// <summary>
	/// French lines for the current block. Each block pushes exactly two, in the same order as the
	/// English lines in textLineEn.
	/// </summary>
	private UnityScript.Lang.Array textLine;

	private UnityScript.Lang.Array textLineEn;

	private int choixFait;

	/// <summary>
	/// Public, so a value set in the inspector replaces the constructor default of 4 when Unity
	/// deserializes the component.
	/// </summary>
	public int numberOfChoicesMax;

	/// <summary>
	/// Each block pushes exactly one choice per language, so index 0 is the only choice GetReply
	/// ever acts on.
	/// </summary>
	private UnityScript.Lang.Array choices;

	private UnityScript.Lang.Array choicesEn;

	/// <summary>
	/// One bool per choice. Only blocks 7, 15, 25 and 27 push true, and they are exactly the blocks
	/// whose reply calls End instead of Jump.
	/// </summary>
	private UnityScript.Lang.Array endOrJump;

	/// <summary>
	/// Editor-only marker. Start creates it only in the editor, and Update treats a null value as a
	/// sign that Start has to run again.
	/// </summary>
	private UnityScript.Lang.Array arrRefresh;

	/// <summary>
	/// Starts the arrays empty so the first GetText pushes into fresh arrays. arrRefresh is left
	/// null on purpose for Start to fill.
	/// </summary>
	public Sorcerer_mageDebutJeu()
	{
		textLine = new UnityScript.Lang.Array();
		textLineEn = new UnityScript.Lang.Array();
		numberOfChoicesMax = 4;
		choices = new UnityScript.Lang.Array();
		choicesEn = new UnityScript.Lang.Array();
		endOrJump = new UnityScript.Lang.Array();
	}

	/// <summary>
	/// Caches the sibling components and registers this script with NPCDialog through sDialogue. If
	/// NPCDialog is missing, GetComponent yields null and the sDialogue assignment throws.
	/// </summary>
	public virtual void Start()
	{
		scriptNPCDial = (NPCDialog) GetComponent(typeof(NPCDialog));
		sEmotions = (Emotions) GetComponent(typeof(Emotions));
		scriptNPCDial.sDialogue = this;
		scriptNPC = (NPC) GetComponent(typeof(NPC));
		sStats = (Stats) GetComponent(typeof(Stats));
		// Creating arrRefresh here stops Update from calling Start again on later frames.
		if (Application.isEditor)
		{
			arrRefresh = new UnityScript.Lang.Array();
		}
	}

	/// <summary>
	/// In the editor, Update checks every frame. When arrRefresh is null, Start reruns, recreates
	/// arrRefresh and so fires only once per reset. Outside the editor this never triggers.
	/// </summary>
	public virtual void Update()
	{
		if (Application.isEditor && arrRefresh == null)
		{
			Start();
		}
	}

	/// <summary>
	/// Delayed variant. It runs Emotions.SetEmotion as a coroutine on this MonoBehaviour so the
	/// wait can pass over frames. A missing Emotions component only prints the object's name with a
	/// warning.
	/// </summary>
	public virtual void SetEmotion(float wait, string nameR, bool setAsDefault, float timeBeforeRevertR)
	{
		// The Unity bool conversion also counts a destroyed Emotions component as missing.
		if (!sEmotions)
		{
			MonoBehaviour.print(RuntimeServices.op_Addition(name, " n'a pas de script Emotions.js"));
		}
		else
		{
			StartCoroutine(sEmotions.SetEmotion(wait, nameR, setAsDefault, timeBeforeRevertR));
		}
	}

	/// <summary>
	/// Immediate variant, called directly without a coroutine. GetReply uses it on block 11 with
	/// "sad", not set as default, reverting after 3 seconds.
	/// </summary>
	public virtual void SetEmotion(string nameR, bool setAsDefault, float timeBeforeRevertR)
	{
		if (!sEmotions)
		{
			MonoBehaviour.print(RuntimeServices.op_Addition(name, " n'a pas de script Emotions.js"));
		}
		else
		{
			sEmotions.SetEmotion(nameR, setAsDefault, timeBeforeRevertR);
		}
	}

	/// <summary>
	/// Finds the object tagged Player and caches its Switches and Inventory. If no object has that
	/// tag, the GetComponent call throws. Switches is fetched by type name string, Inventory by
	/// type.
	/// </summary>
	public virtual void GetPlayer()
	{
		GameObject player = GameObject.FindGameObjectWithTag("Player");
		Switches = (Switches) player.GetComponent("Switches");
		Inventaire = (Inventory) player.GetComponent(typeof(Inventory));
	}

	public virtual void GetText()
	{
		// Lazy lookup. It redoes the search only when either cached reference is missing or
		// destroyed, so most GetText calls skip the tag search.
		if (!Switches || !Inventaire)
		{
			GetPlayer();
		}
		// The index is read once, so every branch below builds the same block. Values outside 0–28
		// push nothing and never call NPCDialog; the arrays are just reset at the end.
		int blocDisplayed = scriptNPCDial.blocDisplayed;
		// Every block has the same shape. For example, block 0 pushes end flag false, two French
		// lines, one French choice, two English lines and one English choice. It then passes the
		// lines first and the choices with their flags second.
		if (blocDisplayed == 0)
		{
			endOrJump.Push(false);
			textLine.Push("J\u0027ai encore du mal à réaliser que les villageois aient pu te faire ça.");
			textLine.Push("Faire tuer Flufinette, juste pour t\u0027utiliser afin de se débarrasser de ce donjon...");
			choices.Push("...");
			textLineEn.Push("I still can\u0027t believe the villagers have done this to you.");
			textLineEn.Push("Murdering Flufinette, only so you would clear their dungeon situation...");
			choicesEn.Push("...");
			scriptNPCDial.GetText(textLine, textLineEn);
			scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);
		}
		else if (blocDisplayed == 1)
		{
			endOrJump.Push(false);
			textLine.Push("En même temps ils me lançaient tout le temps des cailloux.");
			textLine.Push("J\u0027aurais peut-être dû me douter qu\u0027ils n\u0027étaient pas si sympathiques...");
			choices.Push("C\u0027est un signe en général, oui");
			textLineEn.Push("Well, they did threw stones at me... all the time!");
			textLineEn.Push("I should have guessed they weren\u0027t too friendly...");
			choicesEn.Push("Yeah, stoning someone is rarely a sign of love");
			scriptNPCDial.GetText(textLine, textLineEn);
			scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);
		}
		else if (blocDisplayed == 2)
		{
			endOrJump.Push(false);
			textLine.Push("Avec les trois artefacts, on devrait pouvoir leur donner la leçon qu\u0027ils méritent.");
			textLine.Push("Enfin, on va déjà se concentrer sur le premier : l\u0027Oeil.");
			choices.Push("C\u0027est celui qui fait quoi déjà, celui-là ?");
			textLineEn.Push("With all three artifacts, we should be able to teach them a lesson");
			textLineEn.Push("But let\u0027s concentrate on the first one for the moment. The Eye.");
			choicesEn.Push("Ah yeah, the one who does... what, again?");
			scriptNPCDial.GetText(textLine, textLineEn);
			scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);
		}
		else if (blocDisplayed == 3)
		{
			endOrJump.Push(false);
			textLine.Push("* Il soupire * Ce n\u0027est clairement pas la pièce du Bâton Assemblé la plus puissante.");
			textLine.Push("Mais l\u0027Oeil voit tout et devrait nous être très utile pour localiser le Bâton et le Pommeau.");
			choices.Push("Ah oui ! C\u0027est super bon ça le pommeau !");
			textLineEn.Push("*Sigh* It\u0027s certainly not the best piece of the Assembled Staff.");
			textLineEn.Push("But the Eye sees everything, so it will be very easy to find the Shaft and the Staff with it.");
			choicesEn.Push("Ain\u0027t nothing like a good Shaft. Great beer!");
			scriptNPCDial.GetText(textLine, textLineEn);
			scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);
		}
		else if (blocDisplayed == 4)
		{
			endOrJump.Push(false);
			textLine.Push("Mais... Non ! Je te parle du Pommeau du Bâton Assemblé.");
			textLine.Push("Allez, faut se concentrer un peu...");
			choices.Push("Rappelle-moi pourquoi on a tant besoin de ces vieux trucs ?");
			textLineEn.Push("No! I\u0027m speaking about the Assembled Staff\u0027s shaft.");
			textLineEn.Push("Come on, stay focused.");
			choicesEn.Push("Tell me again why we do need those old things");
			scriptNPCDial.GetText(textLine, textLineEn);
			scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);
		}
		else if (blocDisplayed == 5)
		{
			endOrJump.Push(false);
			textLine.Push("Ben... C\u0027est pour la vengeance.");
			textLine.Push("Une fois les reliques assemblées, tout Namok sera à notre botte.");
			choices.Push("Hmm. D\u0027accord");
			textLineEn.Push("Well... It\u0027s for the vengeance.");
			textLineEn.Push("Once the relics assembled, all Namok will be ours.");
			choicesEn.Push("Okay then");
			scriptNPCDial.GetText(textLine, textLineEn);
			scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);
		}
		else if (blocDisplayed == 6)
		{
			endOrJump.Push(false);
			textLine.Push("Peut-être-même que le Bâton Assemblé pourra ramener Flufinette.");
			textLine.Push("C\u0027est vraiment un objet puissant d\u0027après ce que j\u0027ai lu.");
			choices.Push("J\u0027espère...");
			textLineEn.Push("Maybe the Assembled Staff will even be able to bring back Flufinette, too.");
			textLineEn.Push("According to my books, it\u0027s a very powerful item.");
			choicesEn.Push("I sure hope so...");
			scriptNPCDial.GetText(textLine, textLineEn);
			scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);
		}
		else if (blocDisplayed == 7)
		{
			// True marks this block's only choice as ending the conversation. GetReply matches it
			// with End(7).
			endOrJump.Push(true);
			textLine.Push("Je crois que le Fossoyeur a une piste pour localiser l\u0027Oeil.");
			textLine.Push("Tu devrais sans doute lui parler.");
			choices.Push("J\u0027y vais");
			textLineEn.Push("I believe the Gravedigger has got a track to locate the Eye.");
			textLineEn.Push("You should talk to him.");
			choicesEn.Push("On my way!");
			scriptNPCDial.GetText(textLine, textLineEn);
			scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);
		}
		else if (blocDisplayed == 8)
		{
			endOrJump.Push(false);
			// No Jump or End in this class targets block 8, 19 or 26. Those blocks start only when
			// blocDisplayed already holds that value when GetText runs.
			textLine.Push("Ah ! Te v\u0027là enfin !");
			textLine.Push("J\u0027avais peur de rester là jusqu\u0027au lever du jour...");
			choices.Push("Qu\u0027est-ce que tu fais dans une cage ?");
			textLineEn.Push("Ah! Here you are!");
			textLineEn.Push("I thought I\u0027d be stuck here until dawn...");
			choicesEn.Push("What are you doing in a cage?");
			scriptNPCDial.GetText(textLine, textLineEn);
			scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);
		}
		else if (blocDisplayed == 9)
		{
			endOrJump.Push(false);
			textLine.Push("...Je profite de l\u0027humidité ambiante...");
			textLine.Push("Qu\u0027est-ce que tu crois ? On m\u0027a capturé !");
			choices.Push("Qui ? Le prêtre ?");
			textLineEn.Push("...I\u0027m just chilling, in this damp cave...");
			textLineEn.Push("What do you think? I was captured!");
			choicesEn.Push("By who? The priest?");
			scriptNPCDial.GetText(textLine, textLineEn);
			scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);
		}
		else if (blocDisplayed == 10)
		{
			endOrJump.Push(false);
			textLine.Push("Non ! Le Fossoyeur, il nous a utilisé !");
			textLine.Push("Il veut s\u0027approprier toutes les reliques ! Le Myrne sait ce qu\u0027il compte faire avec...");
			choices.Push("On aurait peut-être pas dû faire confiance à un nécromancien...");
			textLineEn.Push("No! The Gravedigger did it! He used us.");
			textLineEn.Push("He wants all the relics for himself. The Myrne knows what he\u0027s planning to do with that power...");
			choicesEn.Push("Maybe we shouldn\u0027t have trusted a necromancer...");
			scriptNPCDial.GetText(textLine, textLineEn);
			scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);
		}
		else if (blocDisplayed == 11)
		{
			endOrJump.Push(false);
			textLine.Push("Il faut absolument qu\u0027on l\u0027empêche de mettre la main sur l\u0027Oeil.");
			textLine.Push("Tu l\u0027as bien récupéré ?");
			choices.Push("Heu... En fait je l\u0027ai un peu cassé...");
			textLineEn.Push("We have to stop him from getting the Eye.");
			textLineEn.Push("Did you recover it?");
			choicesEn.Push("Erm... I broke it... to be honest...");
			scriptNPCDial.GetText(textLine, textLineEn);
			scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);
		}
		else if (blocDisplayed == 12)
		{
			endOrJump.Push(false);
			textLine.Push("QUOI ?! C\u0027est pas possible !");
			textLine.Push("Ne me dis pas que tu as laissé le Fossoyeur récupérer les morceaux ?!");
			choices.Push("Ben... Si...");
			textLineEn.Push("WHAT?! Oh noes!");
			textLineEn.Push("At least you didn\u0027t let him get the pieces, didn\u0027t you?!");
			choicesEn.Push("Well, the Gravedigger did...");
			scriptNPCDial.GetText(textLine, textLineEn);
			scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);
		}
		else if (blocDisplayed == 13)
		{
			endOrJump.Push(false);
			textLine.Push("Pas besoin, je vais lancer un sort de téléportation.");
			textLine.Push("Je suis mage je te rappelle.");
			choices.Push("Bah du coup tu pouvais partir quand tu voulais alors ?");
			textLineEn.Push("No need for it. I\u0027ll cast a teleportation spell.");
			textLineEn.Push("I\u0027m a mage, after all.");
			choicesEn.Push("Why didn\u0027t you cast it sooner, then?");
			scriptNPCDial.GetText(textLine, textLineEn);
			scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);
		}
		else if (blocDisplayed == 14)
		{
			endOrJump.Push(false);
			textLine.Push("Hein ?! Oh, mince !");
			textLine.Push("J\u0027y avais pas pensé !");
			choices.Push("...");
			textLineEn.Push("Huh?! Oh, snap!");
			textLineEn.Push("I had not thought about it! Damn.");
			choicesEn.Push("...");
			scriptNPCDial.GetText(textLine, textLineEn);
			scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);
		}
		else if (blocDisplayed == 15)
		{
			// Ending block of the 16→17→18→13→14→15 chain. GetReply calls End(15) here, so
			// reopening the dialogue repeats this block.
			endOrJump.Push(true);
			textLine.Push("Fonce à l\u0027auberge !");
			textLine.Push("Il y re-passera sans doute prendre ses affaires.");
			choices.Push("Oui oui");
			textLineEn.Push("Go back to the inn, and hurry up!");
			textLineEn.Push("He has to go back there to take his stuff.");
			choicesEn.Push("Yeah, yeah");
			scriptNPCDial.GetText(textLine, textLineEn);
			scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);
		}
		else if (blocDisplayed == 16)
		{
			endOrJump.Push(false);
			textLine.Push("Aïe aïe aïe...");
			textLine.Push("Il va surement tenter de le reconstituer.");
			choices.Push("Hein, comment ?");
			textLineEn.Push("Snap!");
			textLineEn.Push("He will surely try to repair it.");
			choicesEn.Push("How?");
			scriptNPCDial.GetText(textLine, textLineEn);
			scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);
		}
		else if (blocDisplayed == 17)
		{
			endOrJump.Push(false);
			textLine.Push("T\u0027occupe pas de ça.");
			textLine.Push("Je vais m\u0027en charger.");
			choices.Push("Hé ben, et moi, je fais quoi ?");
			textLineEn.Push("Don\u0027t worry about that.");
			textLineEn.Push("I\u0027ll take care of him from here.");
			choicesEn.Push("Hey! What will I do, then?");
			scriptNPCDial.GetText(textLine, textLineEn);
			scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);
		}
		else if (blocDisplayed == 18)
		{
			endOrJump.Push(false);
			textLine.Push("Toi, tu vas vite vérifier s\u0027il n\u0027est pas à l\u0027auberge et l\u0027attendre là-bas si c\u0027est pas encore le cas.");
			textLine.Push("Il va sans doute y passer pour récupérer ses foutus écrits !");
			choices.Push("D\u0027accord. Comment on ouvre cette cage ?");
			textLineEn.Push("You go to the inn and wait for him if he\u0027s not already there.");
			textLineEn.Push("He\u0027ll probably go back here to get his damn notes!");
			choicesEn.Push("Alright. How do I open that cage?");
			scriptNPCDial.GetText(textLine, textLineEn);
			scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);
		}
		else if (blocDisplayed == 19)
		{
			endOrJump.Push(false);
			textLine.Push("Arg...");
			textLine.Push("Te voilà...");
			choices.Push("Qu\u0027est-ce qui t\u0027es arrivé ?!");
			textLineEn.Push("Argl...");
			textLineEn.Push("Here you... are...");
			choicesEn.Push("What happened?!");
			scriptNPCDial.GetText(textLine, textLineEn);
			scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);
		}
		else if (blocDisplayed == 20)
		{
			endOrJump.Push(false);
			textLine.Push("Le Fossoyeur... arhh... il était déjà là quand je suis arrivé.");
			textLine.Push("Il m\u0027a tabassé à coups de pelle... et il s\u0027est montré très désagréable de manière générale !");
			choices.Push("Mince ! Je vais chercher après un herboriste pour te soigner !");
			textLineEn.Push("The Gravedigger... ugh... he was already here when I arrived.");
			textLineEn.Push("He beat me with a shovel... and he showed himself very unpleasant in a general way!");
			choicesEn.Push("Crap! I\u0027ll go find an herborist to treat your wounds");
			scriptNPCDial.GetText(textLine, textLineEn);
			scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);
		}
		else if (blocDisplayed == 21)
		{
			endOrJump.Push(false);
			textLine.Push("Non... non... Il faut rattraper le Fossoyeur.");
			textLine.Push("Je préfère me sacrifier que de le voir partir avec l\u0027Oeil et le Grimoire...");
			choices.Push("On dirait que tu as juste une côte cassée en fait...");
			textLineEn.Push("No... no time for that... You have to catch... the Gravedigger.");
			textLineEn.Push("I\u0027d rather die than see him go with the Eye and the Grimoire...");
			choicesEn.Push("Hey, It looks like you just have a broken rib");
			scriptNPCDial.GetText(textLine, textLineEn);
			scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);
		}
		else if (blocDisplayed == 22)
		{
			endOrJump.Push(false);
			textLine.Push("Chuuut, chuut, pas le temps pour les adieux...");
			textLine.Push("J\u0027entends... arhh, le Myrne, il m\u0027appelle... Souvenez-vous de moi comme d\u0027un héros !");
			choices.Push("Mais il te faudra à peine une semaine ou deux de repos...");
			textLineEn.Push("Shush, shush. No time for tears...");
			textLineEn.Push("I hear... arrh, the Myrne... calling for me. Remember me as... ...a hero!");
			choicesEn.Push("You\u0027ll just need one week or two of rest");
			scriptNPCDial.GetText(textLine, textLineEn);
			scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);
		}
		else if (blocDisplayed == 23)
		{
			endOrJump.Push(false);
			textLine.Push("..!");
			textLine.Push("... !");
			choices.Push("Qu\u0027est-ce que c\u0027était que ça ?!");
			textLineEn.Push("..!");
			textLineEn.Push("... !");
			choicesEn.Push("What was that?!");
			scriptNPCDial.GetText(textLine, textLineEn);
			scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);
		}
		else if (blocDisplayed == 24)
		{
			endOrJump.Push(false);
			textLine.Push("Oh non ! C\u0027est le système de sécurité du Temple qui se met en marche !");
			textLine.Push("Me laisse pas ici ! Je veux pas mourir !");
			choices.Push("Hé ben, ça aura duré longtemps, l\u0027héroisme...");
			textLineEn.Push("Oh no! It\u0027s the Temple\u0027s security system!");
			textLineEn.Push("Don\u0027t leave me here! I don\u0027t want to die!");
			choicesEn.Push("Your heroism didn\u0027t last long...");
			scriptNPCDial.GetText(textLine, textLineEn);
			scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);
		}
		else if (blocDisplayed == 25)
		{
			// Ending flag. The matching reply calls End(28), not End(25), so the next conversation
			// opens on block 28.
			endOrJump.Push(true);
			textLine.Push("Je suis trop jeune pour mourir !");
			textLine.Push("Je n\u0027ai que 122 ans !");
			choices.Push("...");
			textLineEn.Push("I\u0027m too young to die!");
			textLineEn.Push("I\u0027m only 122 years old!");
			choicesEn.Push("...");
			scriptNPCDial.GetText(textLine, textLineEn);
			scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);
		}
		else if (blocDisplayed == 26)
		{
			endOrJump.Push(false);
			textLine.Push("Super ! Tu as réussi !");
			textLine.Push("Quelle bravoure !");
			choices.Push("Heu, oui, je peux pas en dire autant de toi");
			textLineEn.Push("Great! You did it!");
			textLineEn.Push("How brave you were!");
			choicesEn.Push("Thanks. I can\u0027t say the same for you");
			scriptNPCDial.GetText(textLine, textLineEn);
			scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);
		}
		else if (blocDisplayed == 27)
		{
			// Ending flag. The matching reply calls End(27), so this block is shown again on later
			// conversations.
			endOrJump.Push(true);
			textLine.Push("Vite ! Va à la plage, près du Campement.");
			textLine.Push("Il est peut-être encore temps de rattraper le Fossoyeur avant qu\u0027il ne prenne un bateau !");
			choices.Push("Je fonce !");
			textLineEn.Push("Quick! Go to the beach, near the Encampment.");
			textLineEn.Push("Maybe we still have time to catch that son of a lich!");
			choicesEn.Push("I\u0027m on it!");
			scriptNPCDial.GetText(textLine, textLineEn);
			scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);
		}
		else if (blocDisplayed == 28)
		{
			// Block 28 is the reopened form of the block 25 ending. Its reply repeats block 22's
			// effects and jumps back to 23, so 23→24→25→End(28) can loop.
			endOrJump.Push(false);
			textLine.Push("Arg...");
			textLine.Push("Te voilà...");
			choices.Push("Qu\u0027est-ce qu\u0027il s\u0027es~");
			textLineEn.Push("Argl...");
			textLineEn.Push("Here you... are...");
			choicesEn.Push("What happ~");
			scriptNPCDial.GetText(textLine, textLineEn);
			scriptNPCDial.GetChoices(choices, choicesEn, endOrJump);
		}
		// Resetting here prepares empty arrays for the next block. ClearArrays assigns new
		// instances, so the arrays already handed to NPCDialog are not emptied.
		ClearArrays();
	}

	/// <summary>
	/// The parameter hides the choixFait field. Every branch clears the arrays first, so a
	/// choixFait other than 0 leaves blocDisplayed unchanged with nothing rebuilt. Jump then calls
	/// GetText, which fills the fresh arrays.
	/// </summary>
	public virtual void GetReply(int choixFait)
	{
		// Scratch locals that start as null; only the branches that fire triggers, shake the
		// screen or open the door assign them.
		Trigger trigger = default(Trigger);
		Deplacement deplacement = default(Deplacement);
		Door door = default(Door);
		// Read once before branching, so the Jump or End inside a branch cannot send control into
		// another branch of this same call.
		int blocDisplayed = scriptNPCDial.blocDisplayed;
		if (blocDisplayed == 0)
		{
			ClearArrays();
			if (choixFait == 0)
			{
				Jump(1);
			}
		}
		else if (blocDisplayed == 1)
		{
			ClearArrays();
			if (choixFait == 0)
			{
				Jump(2);
			}
		}
		else if (blocDisplayed == 2)
		{
			ClearArrays();
			if (choixFait == 0)
			{
				Jump(3);
			}
		}
		else if (blocDisplayed == 3)
		{
			ClearArrays();
			if (choixFait == 0)
			{
				Jump(4);
			}
		}
		else if (blocDisplayed == 4)
		{
			ClearArrays();
			if (choixFait == 0)
			{
				Jump(5);
			}
		}
		else if (blocDisplayed == 5)
		{
			ClearArrays();
			if (choixFait == 0)
			{
				Jump(6);
			}
		}
		else if (blocDisplayed == 6)
		{
			ClearArrays();
			if (choixFait == 0)
			{
				Jump(7);
			}
		}
		else if (blocDisplayed == 7)
		{
			ClearArrays();
			if (choixFait == 0)
			{
				// Records the story switch before End hides the dialogue, so the state is set even
				// though no further block is shown.
				Switches.AddSwitch("InfosMageDebut");
				End(7);
			}
		}
		else if (blocDisplayed == 8)
		{
			ClearArrays();
			if (choixFait == 0)
			{
				// Marks the quest as succeeded as soon as the player answers the first line of
				// block 8.
				Switches.Quest("Succeed", "[Quest]mageDisparu");
				Jump(9);
			}
		}
		else if (blocDisplayed == 9)
		{
			ClearArrays();
			if (choixFait == 0)
			{
				Jump(10);
			}
		}
		else if (blocDisplayed == 10)
		{
			ClearArrays();
			if (choixFait == 0)
			{
				Jump(11);
			}
		}
		else if (blocDisplayed == 11)
		{
			ClearArrays();
			if (choixFait == 0)
			{
				// The emotion is set before the jump, so it is already active when block 12 is
				// built.
				SetEmotion("sad", false, 3f);
				Jump(12);
			}
		}
		else if (blocDisplayed == 12)
		{
			ClearArrays();
			if (choixFait == 0)
			{
				// Skips blocks 13–15 for now. They are reached later through block 18's reply,
				// Jump(13).
				Jump(16);
			}
		}
		else if (blocDisplayed == 13)
		{
			ClearArrays();
			if (choixFait == 0)
			{
				Jump(14);
			}
		}
		else if (blocDisplayed == 14)
		{
			ClearArrays();
			if (choixFait == 0)
			{
				Switches.AddSwitch("mageCageSauve");
				// GameObject.Find matches by name and only finds active objects. If MageBox_ON is
				// absent, GetComponent is called on null and throws before Jump(15) runs.
				trigger = (Trigger) GameObject.Find("MageBox_ON").GetComponent(typeof(Trigger));
				trigger.Use(false);
				Jump(15);
			}
		}
		else if (blocDisplayed == 15)
		{
			ClearArrays();
			if (choixFait == 0)
			{
				Switches.Quest("Add", "[Quest]etEnsuite");
				// Uses the player's Stats, found by tag, not this NPC's cached sStats.
				Stats stats = (Stats) GameObject.FindGameObjectWithTag("Player").GetComponent(typeof(Stats));
				stats.Blink();
				// Same call pattern as block 14, but on the object named MageBox_OFF, followed by
				// End(15) so the dialogue closes afterwards.
				trigger = (Trigger) GameObject.Find("MageBox_OFF").GetComponent(typeof(Trigger));
				trigger.Use(false);
				End(15);
			}
		}
		else if (blocDisplayed == 16)
		{
			ClearArrays();
			if (choixFait == 0)
			{
				Jump(17);
			}
		}
		else if (blocDisplayed == 17)
		{
			ClearArrays();
			if (choixFait == 0)
			{
				Jump(18);
			}
		}
		else if (blocDisplayed == 18)
		{
			ClearArrays();
			// Moves back to block 13, which continues 13→14→15 after the 16–18 detour.
			if (choixFait == 0)
			{
				Jump(13);
			}
		}
		else if (blocDisplayed == 19)
		{
			ClearArrays();
			if (choixFait == 0)
			{
				Jump(20);
			}
		}
		else if (blocDisplayed == 20)
		{
			ClearArrays();
			if (choixFait == 0)
			{
				Jump(21);
			}
		}
		else if (blocDisplayed == 21)
		{
			ClearArrays();
			if (choixFait == 0)
			{
				Jump(22);
			}
		}
		else if (blocDisplayed == 22)
		{
			ClearArrays();
			if (choixFait == 0)
			{
				// Finds Deplacement on the player transform held in StaticVariables. It shakes the
				// screen and fires the named security trigger before moving to block 23. Block
				// 28's reply repeats these exact calls.
				deplacement = (Deplacement) StaticVariables.playerTr.GetComponent(typeof(Deplacement));
				deplacement.ShakeScreen(1f, 1.5f);
				trigger = (Trigger) GameObject.Find("TriggerBox_ActiveSecurity").GetComponent(typeof(Trigger));
				trigger.Use();
				Jump(23);
			}
		}
		else if (blocDisplayed == 23)
		{
			ClearArrays();
			if (choixFait == 0)
			{
				Jump(24);
			}
		}
		else if (blocDisplayed == 24)
		{
			ClearArrays();
			if (choixFait == 0)
			{
				// Unlike the other triggers, this one is the Trigger on this NPC's own GameObject,
				// used with no argument.
				trigger = (Trigger) GetComponent(typeof(Trigger));
				trigger.Use();
				Jump(25);
			}
		}
		else if (blocDisplayed == 25)
		{
			ClearArrays();
			if (choixFait == 0)
			{
				// Stores block 28 rather than 25 as the block for the next conversation, which
				// sends it into the 28→23 loop.
				End(28);
			}
		}
		else if (blocDisplayed == 26)
		{
			ClearArrays();
			if (choixFait == 0)
			{
				Jump(27);
			}
		}
		else if (blocDisplayed == 27)
		{
			ClearArrays();
			if (choixFait == 0)
			{
				// Sets the switch and opens the named gate door before End(27) closes the
				// dialogue. A missing door object throws before End runs.
				Switches.AddSwitch("bossTempleFinBattu");
				door = (Door) GameObject.Find("PORTE_HerseSalleFinale").GetComponent(typeof(Door));
				door.StrictlyOpen(true);
				End(27);
			}
		}
		else if (blocDisplayed == 28)
		{
			ClearArrays();
			if (choixFait == 0)
			{
				// Same screen shake and security trigger as block 22, so reopening after block 25
				// replays the alarm before block 23.
				deplacement = (Deplacement) StaticVariables.playerTr.GetComponent(typeof(Deplacement));
				deplacement.ShakeScreen(1f, 1.5f);
				trigger = (Trigger) GameObject.Find("TriggerBox_ActiveSecurity").GetComponent(typeof(Trigger));
				trigger.Use();
				Jump(23);
			}
		}
	}

	/// <summary>
	/// Assigns new empty arrays instead of clearing the old ones, so any array already passed to
	/// NPCDialog keeps its contents.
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
	/// Sets the shared index, then calls GetText at once, so the next block is handed to NPCDialog
	/// before the caller's GetReply returns.
	/// </summary>
	public virtual void Jump(int nextHop)
	{
		scriptNPCDial.blocDisplayed = nextHop;
		GetText();
	}

	/// <summary>
	/// Hides the dialogue first, then stores nextHop without calling GetText. The stored block is
	/// built only on the next GetText call. The arrays are cleared again so nothing carries over.
	/// </summary>
	public virtual void End(int nextHop)
	{
		scriptNPCDial.Display(false);
		scriptNPCDial.blocDisplayed = nextHop;
		ClearArrays();
	}
}
