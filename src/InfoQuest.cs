/*
 * Keeps an ordered list of active quest switch names and turns it into a bilingual quest log on
 * the questLog Text, one page per quest. ManageQuestList adds or removes names, and
 * RebuildQuestList recreates the list from the Switches component. Both finish in
 * BuildQuestLogBook, which asks GetInfo for each quest's French and English page. GetReward maps a
 * quest name to an XP amount handed to Stats. Start must fetch the sibling components first;
 * RebuildQuestList calls Start itself when Switches is still unset.
 */
using UnityEngine;
using System;
using Boo.Lang.Runtime;
using UnityScript.Lang;

[System.Serializable]
public class InfoQuest : MonoBehaviour
{
	/// <summary>
	/// Named like its type. Start fills it from the component named "Switches" on this object, and
	/// RebuildQuestList treats a null value as a sign that Start has not run.
	/// </summary>
	Switches Switches = null;
	Inventory Inventaire;
	AudioPlayer sAudioPlayer;
	Timer Timers;
	Stats sStats;
	/// <summary>
	/// Quest switch names in log order: entry i becomes page i + 1, text index i, of questLog.
	/// Whichever method first needs it creates it.
	/// </summary>
	UnityScript.Lang.Array questList;
	/// <summary>
	/// Index into questList of the selected quest: set to the newest entry on Add and shifted down
	/// on Remove.
	/// </summary>
	int questSelected;
	int questSelectedAfterAnim = -1;
	public Text questLog;
	[Header("GUI")]public GUISkin questSkin;
	public GUISkin skinStats;
	public Texture2D backgroundImg;
	public Texture2D buttonBg;
	bool displayed;
	int animProgress;
	bool sensAnim;
	public virtual void  Start (){
		Switches switchesAux;
		switchesAux = gameObject.GetComponent("Switches") as Switches;
		Switches = switchesAux;
		Inventaire = gameObject.GetComponent(typeof(Inventory)) as Inventory;
		sStats = gameObject.GetComponent(typeof(Stats)) as Stats;
		sAudioPlayer = gameObject.GetComponent(typeof(AudioPlayer)) as AudioPlayer;
		Timers = gameObject.GetComponent(typeof(Timer)) as Timer;
		// Builds the log from whatever questList holds at this point; with no quests yet that is
		// the single placeholder page.
		BuildQuestLogBook ();
	}
	
	/// <summary>
	/// Returns the quest's page pair: element 0 is the French text and element 1 the English text,
	/// each starting with a "[Title]" line. Only the Ninjas quest matches by substring; every other
	/// quest needs an exact name. A name matching none returns an empty array.
	/// </summary>
	public virtual UnityScript.Lang.Array GetInfo ( string nameQ  ){
		UnityScript.Lang.Array members = new UnityScript.Lang.Array();
		if (nameQ.Contains("[Quest]Ninjas")) {
			members.push("[Title] Les ninjas ont la niak\n" + "Le garde du campement semble avoir un soucis avec... des ninjas ?\n\n" + "Je pourrais peut-être l'aider." );
			members.push("[Title] Damn ninjas!\n" + "The guard of the camp seems to have issues with... ninjas?\n\n" + "Maybe I could help him." );
		}else  if (nameQ == "[Quest]BourgLePif") {
			members.push("[Title] Bourg-Le-Pif\n" + "Le fossoyeur m'a donné rendez-vous à Bourg-Le-Pif.\n\n" + "Il aurait pu m'attendre qu'on y aille ensemble... J'étais dans la chambre juste en face !" );
			// The English page takes the town name from StaticVariables.townNameEn, while the
			// French page spells it out.
			members.push("[Title] " + StaticVariables.townNameEn + "\n" + "The gravedigger asked me to join him at " + StaticVariables.townNameEn + ".\n\n" + "Of course, he didn't wait for me... My room was just opposite to his for the Myrne's sake!" );
		}else  if (nameQ == "[Quest]levierEgouts") {
			members.push("[Title] Un parfum d'aventure\n" + "L'accès aux égouts est bloqué à cause d'un levier cassé.\n\n" + "Quelqu'un pourra peut-être m'en fabriquer un nouveau ?\n\n" + "\nJ'espère parce que sinon le jeu est déjà terminé..." );
			members.push("[Title] Smells like ditch spirit\n" + "I can't access the sewer because of a missing lever.\n\n" + "Maybe someone could build a new one for me?\n\n" + "\nI sure hope so, the game can't be over already..." );
		}else  if (nameQ == "[Quest]AllerVoirArtisan") {
			members.push("[Title] Il y a bien plus que de la bière à la cave\n" + "Bootes, l'artisan local, m'a proposé d'aller le voir dans son atelier.\n\nIl s'est installé à la cave de l'auberge." );
			members.push("[Title] There's more than beer in the basement\n" + "Bootes, the local craftsman, asked me to come see him in his workshop.\n\nIt's located in the inn's basement." );
		}else  if (nameQ == "[Quest]RoueMarchand") {
			members.push("[Title] En roue-te\n" + "Un marchand m'a demandé de réparer la roue de son chariot, au Campement.\n\n" + "J'ai juste a frapper dessus (sur la roue, pas sur le marchand) avec un marteau.\n\n" + "...j'espère qu'il me fera des prix si je le fais !" );
			members.push("[Title] Let's roll\n" + "A merchant asked me to fix his broken cart's wheel, at the Encampement.\n\n" + "I just have to hit on it (the wheel, not the merchant), with a hammer.\n\n" + "...I hope he'll offer me better prices if I do." );
		}else  if (nameQ == "[Quest]MaisonHantee") {
			members.push("[Title] La Maison sur la Colline\n" + "Je dois vérifier que la petite maison près du campement soit sans danger.\n\n" + "Qu'est-ce qui pourrait mal tourner ?" );
			members.push("[Title] The House on the Hill\n" + "I have to check if the house near the campement is safe.\n\n" + "What could go wrong ?" );
		}else  if (nameQ == "[Quest]directeurMine") {
			members.push("[Title] On se met une mine ?\n" + "La femme du directeur de la mine refuse de me croire quant à l'abandon de ladite mine.\n\n" + "Peut-être que je pourrais lui trouver une preuve ?" );
			members.push("[Title] Some people take more time...\n" + "The wife of the local mine's manager refuses to believe me about the mine's abandonment.\n\n" + "Maybe I could bring her some kind of proof?" );
		}else  if (nameQ == "[Quest]pretreBourgPif") {
			members.push("[Title] Un homme cryptique\n" + "Maintenant que je suis à Bourg-Le-Pif, je devrais trouver le prêtre dont m'a parlé le Fossoyeur.\n\n" + "Quelqu'un sait peut-être où il est." );
			members.push("[Title] A cryptic man\n" + "Now that I'm at " + StaticVariables.townNameEn + ", I should look for the local priest the Gravedigger talked about.\n\n" + "Someone might know where to find him." );
		}else  if (nameQ == "[Quest]mageDisparu") {
			members.push("[Title] D'un moment à l'autre\n" + "Le Fossoyeur dit que je devrais attendre le Mage dans le village.\n\n" + "Attendre, pfft. C'est nuuUUuuUul!\n\n" + "Hé ! Peut-être que quelque chose est arrivé au Mage et qu'il a besoin de mon aide ! Ça serait super !" );
			members.push("[Title] Any minute now...\n" + "The Gravedigger says I should wait for the Mage at the village.\n\n" + "BooOooOring!\n\n" + "Hey! Maybe something happened to the Mage! That would be so cool!" );
		}else  if (nameQ == "[Quest]etEnsuite") {
			members.push("[Title] La trahison\n" + "C'est fou de se dire que le Fossoyeur nous a trahi comme ça... Pourtant on se connait depuis une semaine !\n\n" + "...après c'est vrai qu'il a tenté de me tuer et de lever une armée de morts-vivants par le passé.\n\n" + "Je dois me rendre à l'auberge pour l'attendre et le confronter." );
			members.push("[Title] Treason\n" + "The Gravedigger betrayed us... That's crazy, we knew him for at least a week!\n\n" + "...well, he did tried to kill me and raise an undead army in the past, so I guess we should've been less trustful.\n\n" + "Anyway, I need to go to the inn, in case he went there to grab some stuff." );
		}else  if (nameQ == "[Quest]cristauxLac") {
			members.push("[Title] Cristaux\n" + "Élara, la mage rencontrée au Lac étudie ces étranges cristaux qu'on trouve dans ces bois." );
			members.push("[Title] Crystals\n" + "Élara, the mage I spoke to near the Lake, is studying those strange crystals we can find in these woods." );
		}else  if (nameQ == "[Quest]livrePirate") {
			members.push("[Title] J'ai une copie de ce livre pirate à la maison !\n" + "Elèsa, une pirate, m'a demandé d'aller lui chercher un livre dans la grotte de la plage." );
			members.push("[Title] I own a copy of this pirate book at home!\n" + "Elèsa, a pirate, asked me to bring her a book from the beach's cove." );
		}else  if (nameQ == "[Quest]SpiderWood") {
			members.push("[Title] Le bois d'Anthée\n" + "Anthée m'a chargée de dire à son ami, s'il est toujours en vie, de la retrouver à l'entrée du Bois aux Toiles." );
			members.push("[Title] Anthea's Wood\n" + "Anthea asked me to tell her friend, if he's still alive, that she's waiting for him at Silk Wood's entrance." );
		}
		return members;
	}
	
	/// <summary>
	/// Uses the same name matching as GetInfo. For example "[Quest]RoueMarchand" gives 5 XP; an
	/// unknown name leaves xp at 0 and nothing is dropped.
	/// </summary>
	public virtual void  GetReward ( string nameQ  ){
		int xp;
		xp = 0;
		if (nameQ.Contains("[Quest]Ninjas")) {
			xp = 30;
		}else  if (nameQ == "[Quest]BourgLePif") {
			xp = 30;
		}else  if (nameQ == "[Quest]levierEgouts") {
			xp = 15;
		}else  if (nameQ == "[Quest]RoueMarchand") {
			xp = 5;
		}else  if (nameQ == "[Quest]MaisonHantee") {
			xp = 20;
		}else  if (nameQ == "[Quest]directeurMine") {
			xp = 20;
		}else  if (nameQ == "[Quest]pretreBourgPif") {
			xp = 30;
		}else  if (nameQ == "[Quest]mageDisparu") {
			xp = 20;
		}else  if (nameQ == "[Quest]etEnsuite") {
			xp = 20;
		}else  if (nameQ == "[Quest]cristauxLac") {
			xp = 20;
		}else  if (nameQ == "[Quest]livrePirate") {
			xp = 10;
		}else  if (nameQ == "[Quest]SpiderWood") {
			xp = 15;
		}else  if (nameQ == "[Quest]AllerVoirArtisan") {
			xp = 5;
		}
		if (xp > 0) {
			// The XP amount goes to CreateXPCubes, then DropXP is called with 200 at this object's
			// position; both need sStats from Start.
			sStats.CreateXPCubes ( xp );
			sStats.DropXP ( 200 , transform.position );
		}
	}
	
	public virtual void  BuildQuestLogBook (){
		int nbOfQuest;
		UnityScript.Lang.Array maString;
		int i;
		// Created here as well so the log can be built before any quest has been added.
		if (questList == null) {
			questList = new UnityScript.Lang.Array();
		}
		nbOfQuest = questList.length;
		// With no quests, the log is reset to one placeholder page and the current page to 1, so
		// it never points past the end.
		if (nbOfQuest==0) {
			questLog.pageEnCours = 1;
			questLog.textFr = new string[1];
			questLog.textEn = new string[1];
			questLog.textFr[0] = "[Title] Journal de quêtes\n" + "Je n'ai rien à faire pour l'instant...\n\n" + "Hé ! Je devrais p'tet pas gaspiller de papier pour écrire ça !";
			questLog.textEn[0] = "[Title] Quest log\n" + "I have nothing to do at the moment...\n\n" + "Hey! Maybe I shouldn't waste paper to write that!";
			return ;
		}
		maString = null;
		// Both language arrays are replaced with exactly one page per quest; GetInfo's element 0
		// fills the French side and element 1 the English side.
		questLog.textFr = new string[nbOfQuest];
		questLog.textEn = new string[nbOfQuest];
		for (i = 0; i < nbOfQuest; i++) {
			maString = GetInfo ( (string)questList[i] );
			questLog.textFr[i] = (string)maString[0];
			questLog.textEn[i] = (string)maString[1];
		}
	}
	
	public virtual void  ManageQuestList ( string action , string quest  ){
		int i;
		if (questList == null) {
			questList = new UnityScript.Lang.Array();
		}
		// Add appends without checking for an existing entry, so the same quest can appear twice;
		// the shared quest count and the selection follow the new length.
		if (action=="Add") {
			questList.push ( quest );
			StaticVariables.nombreQuetes = questList.length;
			questSelected = questList.length - 1;
		}else  if (action=="Remove") {
			for (i = 0; i < questList.length; i++) {
				// Only the first matching entry is removed, and the page and selection indexes
				// shift down when they sit at or after it, so they keep pointing at the same
				// quest; the page stays at 1 or more (pages count from 1).
				if (RuntimeServices.EqualityOperator ( questList[i] , quest )) {
					questList.RemoveAt ( i );
					// Example: list [A, B, C] on page 3, removing B at i = 1: 3 >= 2 and 3 > 1, so
					// the page becomes 2 and still shows C; questSelected 2 becomes 1.
					if (questLog.pageEnCours >= i + 1 && questLog.pageEnCours > 1) {
						questLog.pageEnCours = questLog.pageEnCours - 1;
					}
					if (questSelected >= i) {
						questSelected--;
					}
					// Returning right after the rebuild means indexes shifted by RemoveAt are
					// never revisited.
					StaticVariables.nombreQuetes = questList.length;
					BuildQuestLogBook ();
					return ;
				}
			}
		}
		// Reached after Add, after a Remove that found no matching entry (the list stays as it
		// was), or for any other action string, which only rebuilds the log.
		BuildQuestLogBook ();
	}
	
	public virtual void  RebuildQuestList (){
		UnityScript.Lang.Array SwitchesList;
		int i;
		// Start is called here to fetch the components, and it builds the current log before the
		// list is replaced.
		if (Switches==null) {
			Start ();
		}
		// The list is recreated from scratch in switch order; questSelected and the current page
		// are left as they were.
		questList = new UnityScript.Lang.Array();
		SwitchesList = Switches.switches;
		for (i = 0; i < SwitchesList.length; i++) {
			// Each switch entry is checked through a dynamic Contains call. Entries with "[Quest]"
			// and without "_ended" are kept only when no switch named entry + "_ended" exists.
			// Example: switches [[Quest]Ninjas, [Quest]Ninjas_ended, [Quest]RoueMarchand] leave
			// only [Quest]RoueMarchand.
			if (RuntimeServices.ToBool(UnityRuntimeServices.Invoke ( SwitchesList[i] , "Contains" , new object[]{"[Quest]"} , typeof(MonoBehaviour) ))) {
				if (RuntimeServices.ToBool(UnityRuntimeServices.Invoke ( SwitchesList[i] , "Contains" , new object[]{"_ended"} , typeof(MonoBehaviour) ))) {
				}else  if (!(Switches.HasSwitch ( (string)RuntimeServices.Coerce ( RuntimeServices.InvokeBinaryOperator ( "op_Addition" , SwitchesList[i] , "_ended" ) , typeof(string) ) ))) {
					questList.push ( SwitchesList[i] );
				}
			}
		}
		BuildQuestLogBook ();
	}
	
	public virtual void  Main (){
	}
}
