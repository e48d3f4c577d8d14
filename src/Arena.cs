/*
 * Runs an arena as a sequence of monster waves, timing the player and keeping a best time in
 * PlayerPrefs. Start caches the triggers and NPC components, loads the record and prepares every
 * wave's monsters. Update starts the current wave once the player's z falls below 362 while
 * waitingForPlayerInPosition is set. Each MonsterDeath call lowers the active wave's count; at
 * zero, EndWave stops the one-second timer, advances activeWaveId, and either offers the next
 * reward dialogue or, after the last wave, checks totalTime against the record.
 */
using UnityEngine;
using System.Collections;
using UnityScript.Lang;
using Boo.Lang.Runtime;

[System.Serializable]
public partial class Arena : MonoBehaviour {
	
	public GUISkin skinOSMessage;

	//VAGUES
	[System.Serializable]
	private class ArenaWave {
		[Header("=============================================")]
		public GameObject[] monsters;
		/// <summary>
		/// Filled in Start with each monster's NPC component, or null where it has none.
		/// </summary>
		[HideInInspector]
		public NPC[] sNPCs;
		/// <summary>
		/// Set to the monster count in Start and counted down by MonsterDeath.
		/// </summary>
		[HideInInspector]
		public int monstersLeft;
		public GameObject[] reward;
	}

	[Header("=== Chars ===")]
	public GameObject guard;
	private NPCDialog guardDial;
	private NPC guardNPC;
	private InstantiateItem guardInst;
	public GameObject toglodoteScore;
	private NPCDialog toglodoteScoreDial;
	private NPC toglodoteScoreNPC;

	/// <summary>
	/// Holds indices into waves, so waves can be played in any order or repeated.
	/// </summary>
	public int[] waveSequence;
	/// <summary>
	/// Position in waveSequence, not in waves.
	/// </summary>
	private int activeWaveId;

	[Header("=== Misc. ===")]
	public Vector3 totalTime;
	//Variables pour calculer le score
	private Transform playerTr;
	/// <summary>
	/// Best time as hours, minutes and seconds in x, y and z, the same layout as totalTime.
	/// </summary>
	private Vector3 record;
	[HideInInspector]
	public string recordPlayerName;

	//Triggers
	private Trigger triggerArene;
	private Trigger triggerHub;

	/// <summary>
	/// Cleared by StartWave before its first yield, so Update starts each wave only once until
	/// something sets this flag again.
	/// </summary>
	[HideInInspector]
	public bool waitingForPlayerInPosition = true;

	public virtual void Start() {

		//Static var
		StaticVariables.sArena = this;


		//Triggers
		triggerHub = (Trigger)GameObject.Find ("Mode hub").GetComponent(typeof(Trigger));
		triggerArene = (Trigger)GameObject.Find ("Mode arene").GetComponent(typeof(Trigger));

		//Dialogues
		guardDial = (NPCDialog)guard.GetComponent(typeof(NPCDialog));
		guardNPC = (NPC)guard.GetComponent (typeof(NPC));
		guardInst = (InstantiateItem)guard.GetComponent (typeof(InstantiateItem));
		toglodoteScoreDial = (NPCDialog)toglodoteScore.GetComponent(typeof(NPCDialog));
		toglodoteScoreNPC = (NPC)toglodoteScore.GetComponent(typeof(NPC));
		
		LoadRecord ();

		//On gere les monstres
		for (int t=0; t<waves.Length; t++) {
			// Every wave is prepared up front, including waves that appear several times in
			// waveSequence.
			waves[t].monstersLeft = waves[t].monsters.Length;
			waves[t].sNPCs = new NPC[waves[t].monsters.Length];
			for (int i=0; i <waves[t].monsters.Length; i++) {
				
				//On nettoie les prefabs
				if(waves[t].monsters[i].GetComponent(typeof(DestroyInStyle)))
					Destroy(waves[t].monsters[i].GetComponent(typeof(DestroyInStyle)));
				if(waves[t].monsters[i].GetComponent(typeof(InstantiateItem)))
					Destroy(waves[t].monsters[i].GetComponent(typeof(InstantiateItem)));

					
				waves[t].sNPCs[i] = (NPC)waves [t].monsters [i].GetComponent (typeof(NPC));
				
				if (waves[t].sNPCs[i]) {
					// Aggro is never dropped, the faction is forced to Monster, and the NPC's
					// Start is run here as a coroutine.
					waves[t].sNPCs[i].loseAggroAfterSecondsOutOfSight = 0;
					waves[t].sNPCs[i].faction = Faction.Monster;
					StartCoroutine(waves[t].sNPCs[i].Start());
				}
			}
		}
	}

	public virtual void Update() {
		if (!playerTr)
			playerTr = StaticVariables.playerTr;

		//Está listo o player preparado
		if (waitingForPlayerInPosition) {
			//Verificamos si el player esta en la arena
			if(!(playerTr.position.z >= 362))
				StartCoroutine(StartWave());
		}
	}

	public virtual IEnumerator StartWave() {
		//Bloque au cas où le joueur commence un combat avant de toucher le trigger
		waitingForPlayerInPosition = false;
		// The arena trigger is switched off as soon as the wave begins.
		triggerArene.Use(false);

		yield return new WaitForSeconds (0.1f);

		//Start all the IAs
		for (int i=0;i<waves[waveSequence[activeWaveId]].monsters.Length;i++) {
			waves[waveSequence[activeWaveId]].monsters[i].SetActive(true);
			if(waves[waveSequence[activeWaveId]].sNPCs[i]) {
				waves[waveSequence[activeWaveId]].sNPCs[i].AddToAggro(StaticVariables.playerTr);
			}
		}

		// Adds one second to totalTime right away and then every second until EndWave cancels it.
		InvokeRepeating ("IncreaseTimer", 0, 1);
	}

	public virtual void EndWave() {
		CancelInvoke ("IncreaseTimer");

		triggerHub.Use(false);

		// The reward is read before activeWaveId moves on, because afterwards the index points at
		// the next wave.
		GameObject[] wReward = waves [waveSequence [activeWaveId]].reward;
		activeWaveId++;
		if(activeWaveId == waveSequence.Length) {
			//Si c'est la dernière vague on envoit un succès et on prépare le joueur à retourner discuter pour la fin
			StaticVariables.mainMenu.ProgressHF(8);
			// The second progress step needs zero hours and under two minutes, so 1 minute 59
			// seconds qualifies and 2 minutes does not.
			if(!(totalTime.y >= 2) && totalTime.x == 0) StaticVariables.mainMenu.ProgressHF(9);

			toglodoteScoreNPC.NeedAttention(true);

			//Changement de texte selon les scores
			if(HasRecord()) {
				toglodoteScoreDial.blocDisplayed = 7;
			} else {
				toglodoteScoreDial.blocDisplayed = 4;
			}

			//Il arrive alors du bla bla pour la fin
			guardDial.blocDisplayed = 3;
		} else {
			//Sinon on instantie qqc a collecter pour continuer la quête

			guardInst.itemToInstAll = wReward;

			// Random.Range with int bounds excludes 3, so each of the three guard dialogue blocks
			// has an equal chance.
			int aleatoire = Random.Range(0, 3);
			if(aleatoire == 0) {
				guardDial.blocDisplayed = 2;
			} else if(aleatoire == 1) {
				guardDial.blocDisplayed = 9;
			} else {
				guardDial.blocDisplayed = 10;
			}
		}

		guardNPC.NeedAttention (true);
	}

	public virtual void MonsterDeath() {
		// Runs once per monster death; a wave ends when its count reaches zero or below.
		waves [waveSequence [activeWaveId]].monstersLeft--;
		//Si c'etait le dernier monstre de la vague
		if (waves [waveSequence [activeWaveId]].monstersLeft <= 0) {

			//On termine la vague
			EndWave ();
		}
	}

	/// <summary>
	/// Carries seconds into minutes and minutes into hours: 0:00:59 plus one tick becomes 0:01:00.
	/// </summary>
	public virtual void IncreaseTimer() {
		totalTime.z++;
		if(totalTime.z == 60) {
			totalTime.z = 0;
			totalTime.y++;
			if(totalTime.y == 60) {
				totalTime.y = 0;
				totalTime.x++;
			}
		}
	}

	public virtual bool HasRecord() {
		// An identical time by the same player still counts as the record, so calling this again
		// after SaveRecord keeps returning true.
		if (totalTime == record && recordPlayerName == StaticVariables.playerName) {
			return true;
		} else {
			// Compares hours, then minutes, then seconds. Example: 0:05:30 against the default
			// record of 1:00:00 wins on hours and is saved.
			if (totalTime.x < record.x ||
			    (totalTime.x == record.x && (totalTime.y < record.y ||
			                             (totalTime.y == record.y && totalTime.z < record.z))
			    )
			) {
				SaveRecord ();
				return true;
			} else {
				return false;
			}
		}
	}

	public virtual void LoadRecord() {
		recordPlayerName = PlayerPrefs.GetString("ArenaPlayerName", "Dortadex");
		// Defaults to one hour, so any first run finished in under an hour sets a record.
		record.x = PlayerPrefs.GetInt("ArenaH", 1);
		record.y = PlayerPrefs.GetInt("ArenaM", 0);
		record.z = PlayerPrefs.GetInt("ArenaS", 0);
	}

	public virtual void SaveRecord() {
		PlayerPrefs.SetString("ArenaPlayerName", StaticVariables.playerName);
		PlayerPrefs.SetInt("ArenaH", (int)totalTime.x);
		PlayerPrefs.SetInt("ArenaM", (int)totalTime.y);
		PlayerPrefs.SetInt("ArenaS", (int)totalTime.z);
		// Reloads so that record matches what was just stored.
		LoadRecord ();
	}

	/// <summary>
	/// Passing "Personnel" formats the running time; any other value formats the record. The result
	/// is French when Language is 1 and English otherwise, like "1 hour, 2 minutes and 3 seconds",
	/// and it stays null when every part is zero.
	/// </summary>
	public virtual string GetTimeAsString(string type) {
		Vector3 scoreToDisplay  = record;
		string tempString = null;

		if (type == "Personnel")
			scoreToDisplay = totalTime;

		if (PlayerPrefs.GetInt ("Language", 0) == 1) {
			//Scores en heures
			if (scoreToDisplay.x > 0) {
				if(scoreToDisplay.x == 1)
					tempString = RuntimeServices.op_Addition (tempString, RuntimeServices.op_Addition (scoreToDisplay.x, " heure"));
				else tempString = RuntimeServices.op_Addition (tempString, RuntimeServices.op_Addition (scoreToDisplay.x, " heures"));

				if (scoreToDisplay.y > 0 || scoreToDisplay.z > 0)
					tempString = RuntimeServices.op_Addition (tempString, ", ");
			}

			//Scores en minutes
			if (scoreToDisplay.y > 0) {
				if(scoreToDisplay.y == 1)
					tempString = RuntimeServices.op_Addition (tempString, RuntimeServices.op_Addition (scoreToDisplay.y, " minute"));
				else tempString = RuntimeServices.op_Addition (tempString, RuntimeServices.op_Addition (scoreToDisplay.y, " minutes"));

				if (scoreToDisplay.z > 0)
					tempString = RuntimeServices.op_Addition (tempString, " et ");
			}

			//Scores en secondes
			if (scoreToDisplay.z > 0) {
				if(scoreToDisplay.z == 1)
					tempString = RuntimeServices.op_Addition (tempString, RuntimeServices.op_Addition (scoreToDisplay.z, " seconde"));
				else tempString = RuntimeServices.op_Addition (tempString, RuntimeServices.op_Addition (scoreToDisplay.z, " secondes"));
			}


		} else {
			//Scores en heures
			if (scoreToDisplay.x > 0) {
				if(scoreToDisplay.x == 1)
					tempString = RuntimeServices.op_Addition (tempString, RuntimeServices.op_Addition (scoreToDisplay.x, " hour"));
				else tempString = RuntimeServices.op_Addition (tempString, RuntimeServices.op_Addition (scoreToDisplay.x, " hours"));

				if (scoreToDisplay.y > 0 || scoreToDisplay.z > 0)
					tempString = RuntimeServices.op_Addition (tempString, ", ");
			}
			
			//Scores en minutes
			if (scoreToDisplay.y > 0) {
				if(scoreToDisplay.y == 1)
					tempString = RuntimeServices.op_Addition (tempString, RuntimeServices.op_Addition (scoreToDisplay.y, " minute"));
				else tempString = RuntimeServices.op_Addition (tempString, RuntimeServices.op_Addition (scoreToDisplay.y, " minutes"));
				
				if (scoreToDisplay.z > 0)
					tempString = RuntimeServices.op_Addition (tempString, " and ");
			}
			
			//Scores en secondes
			if (scoreToDisplay.z > 0) {
				if(scoreToDisplay.z == 1)
					tempString = RuntimeServices.op_Addition (tempString, RuntimeServices.op_Addition (scoreToDisplay.z, " second"));
				else tempString = RuntimeServices.op_Addition (tempString, RuntimeServices.op_Addition (scoreToDisplay.z, " seconds"));
			}
		}

		return tempString;
	}

	public virtual void OnGUI() {
		GUI.depth = 99;
		GUI.skin = skinOSMessage;

		// Anchored to a 300 by 80 box in the bottom-right corner and redrawn every GUI pass with
		// the running time.
		GUI.Label (new Rect(Screen.width - 300, Screen.height - 80, 300, 80), GetTimeAsString("Personnel"), "TimeArena");
	}
}
