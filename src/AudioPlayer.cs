/*
 * Plays one game object's sound effects through its main AudioSource, three extra sources cloned
 * from it, or temporary sources at its position. Most callers pass a string to PlaySound, which
 * maps it to a clip array and often a random entry. DetectFootstep produces surface step names by
 * trying terrain layer weights first, then a MeshFootstep UV lookup, then the hit object's name.
 * Non-player instances take their weapon clips from the Player's AudioPlayer once it exists.
 * Volumes come from the "VolumeSound" preference divided by ten, so a stored 7 gives 0.7 and the
 * default 5 gives 0.5.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class AudioPlayer : MonoBehaviour {
	
	public AudioSource audioS;

	public AudioSource[] audioSources;


	[Header("Divers")]
	public GameObject soundGo;

	[Header("Sons")]
	public AudioClip[] artisanat;
	public AudioClip[] crochetage;
	public AudioClip[] attaqueSon;
	public AudioClip[] magic;
	public AudioClip[] hurt;
	public AudioClip deathSound;
	public AudioClip[] crushed;
	public AudioClip[] cut;
	public AudioClip[] computer;
	public AudioClip pickUp;
	public AudioClip stun;
	public AudioClip[] space;
	public AudioClip[] waterSplash;
	public AudioClip[] speech;

	public AudioClip[] UI;

	[Header("Sons armes")]
	public AudioClip[] diversArme; // Corde d'arc
	public AudioClip[] hache;
	public AudioClip[] epee;
	public AudioClip[] marteau;
	public AudioClip[] couteau;

	public AudioClip[] jeter;

	[Header("Autres")]
	public AudioClip dodge;
	public AudioClip jump;

	[HideInInspector] public int shield;

	public AudioClip[] steps;

	[Header("Options")]
	public AudioClip playThenDestroy;
	bool readyForDestroy;

	public AudioClip simpleSound;

	void Awake () {
		// audioS falls back to the component on this object; it must exist, because its spatial
		// settings are read just below.
		if(!audioS) audioS = (AudioSource)GetComponent(typeof(AudioSource));

		// The three extra sources copy the main source's spatial blend, doppler, spread, rolloff
		// and distances, so sounds routed to them fade with distance the same way.
		audioSources = new AudioSource[3];
		for (int i = 0; i < audioSources.Length; i++)
		{
			audioSources[i] = (AudioSource)gameObject.AddComponent(typeof(AudioSource));
			audioSources[i].spatialBlend = audioS.spatialBlend;
			audioSources[i].dopplerLevel = audioS.dopplerLevel;
			audioSources[i].spread = audioS.spread;
			audioSources[i].rolloffMode = audioS.rolloffMode;
			audioSources[i].minDistance = audioS.minDistance;
			audioSources[i].maxDistance = audioS.maxDistance;
		};
	}
	
	IEnumerator Start () {
		// Ordinary objects wait for the Player's weapon clips; the Player itself and throwaway
		// emitters keep their own.
		if(!playThenDestroy && gameObject.tag != "Player") StartCoroutine(LoadFromPlayer());

		if(playThenDestroy)
		{
			PlaySound(playThenDestroy);
			// The fixed five-second wait gives the emitter a minimum lifetime, because Update
			// destroys it only once readyForDestroy is set and audioS has stopped.
			yield return new WaitForSeconds(5);
			readyForDestroy = true;
		};
	}

	void Update () {
		if(playThenDestroy && !audioS.isPlaying && readyForDestroy) Destroy(gameObject);
	}

	/// <summary>
	/// PlayClipAtPoint uses a temporary source at the current position, so the sound keeps playing
	/// even if this object is destroyed.
	/// </summary>
	public virtual void PlaySound () {
		AudioSource.PlayClipAtPoint(simpleSound, transform.position, PlayerPrefs.GetInt("VolumeSound", 5)/10.0f);
	}

	/// <summary>
	/// sourceId -1 selects the main source and 0 to 2 one of the sources made in Awake; a random
	/// clip is picked, so the array must not be empty.
	/// </summary>
	public virtual void PlaySound (AudioClip[] sound, int sourceId) {
		AudioSource source = null;
		if(sourceId == -1) source = audioS; else source = audioSources[sourceId];
		source.volume = PlayerPrefs.GetInt("VolumeSound", 5)/10.0f;
		source.PlayOneShot(sound[Random.Range(0, sound.Length)]);
	}

	public virtual void PlaySound (AudioClip sound) {
		if(!audioS) print("Erreur : " + name + " doit posseder une AudioSource");
		audioS.volume = PlayerPrefs.GetInt("VolumeSound", 5)/10.0f;
		audioS.PlayOneShot(sound);
	}

	/// <summary>
	/// Names with a numeric suffix (SonAttaque, Magic, Crochetage, Paper, Computer) are matched
	/// with Contains, and the rest of the string goes through int.Parse, so it must be an integer
	/// or a FormatException is thrown. Branches are tested top to bottom and the first match wins;
	/// unknown names play nothing.
	/// </summary>
	public virtual void PlaySound (string nameSound) {
		GameObject go = null;
		if(!audioS) print("Erreur : " + name + " doit posseder une AudioSource"); else {
			int suffix;
			int clipIndex;
			audioS.volume = PlayerPrefs.GetInt("VolumeSound", 5)/10.0f;
			// "SonAttaque-1" picks a random attack clip and "SonAttaque2" plays attaqueSon[2];
			// with an empty attaqueSon array the name falls through to the later checks.
			if(nameSound.Contains("SonAttaque") && attaqueSon.Length > 0)
			{
				clipIndex = int.Parse(nameSound.Replace("SonAttaque", string.Empty));
				if(clipIndex != -1) audioS.PlayOneShot(attaqueSon[clipIndex]); else audioS.PlayOneShot(attaqueSon[Random.Range(0, attaqueSon.Length)]);
			}
			else if(nameSound.Contains("Hache"))
			{
				audioS.PlayOneShot(hache[Random.Range(0, hache.Length)]);
			}
			else if(nameSound.Contains("Epee"))
			{
				audioS.PlayOneShot(epee[Random.Range(0, epee.Length)]);
			}
			else if(nameSound.Contains("Marteau"))
			{
				audioS.PlayOneShot(marteau[Random.Range(0, marteau.Length)]);
			}
			else if(nameSound.Contains("Couteau"))
			{
				audioS.PlayOneShot(couteau[Random.Range(0, couteau.Length)]);
			}
			else if(nameSound.Contains("Magic"))
			{
				clipIndex = int.Parse(nameSound.Replace("Magic", string.Empty));
				AudioSource.PlayClipAtPoint(magic[clipIndex], transform.position, PlayerPrefs.GetInt("VolumeSound", 5)/10.0f);
			}
			else if(nameSound == "DrawBow" && diversArme.Length > 0)
			{
				audioS.PlayOneShot(diversArme[0]);
			}
			else if(nameSound == "Dodge")
			{
				audioS.PlayOneShot(dodge);
			}
			else if(nameSound == "Jump")
			{
				audioS.PlayOneShot(jump);
			}
			else if(nameSound.Contains("Crochetage"))
			{
				clipIndex = int.Parse(nameSound.Replace("Crochetage", string.Empty));
				AudioSource.PlayClipAtPoint(crochetage[clipIndex], transform.position, PlayerPrefs.GetInt("VolumeSound", 5)/10.0f);
			}
			else if(nameSound.Contains("Speech"))
			{
				// Speech plays through a spawned soundGo instance whose Son component reads the
				// "VolumeVoice" preference and gets a one-second timeBeforeDestroy.
				go = Instantiate(soundGo, transform.position, Quaternion.identity) as GameObject;
				go.name = "SoundSpeech";
				Son speechSon = (Son)go.GetComponent(typeof(Son));
				speechSon.volumeUsed = "VolumeVoice";
				speechSon.timeBeforeDestroy = 1;
				string spk = nameSound.Replace("Speech", string.Empty);
				// Integer Random.Range excludes its upper bound, so each speaker gets four clips:
				// Bold 4–7, Girl 8–11, Dark 12–15, Old 16–19 and any other suffix 0–3, which needs
				// at least 20 speech clips.
				if(spk == "Bold")
				{
					speechSon.son = speech[Random.Range(4, 8)];
				}
				else if(spk == "Girl")
				{
					speechSon.son = speech[Random.Range(8, 12)];
				}
				else if(spk == "Dark")
				{
					speechSon.son = speech[Random.Range(12, 16)];
				}
				else if(spk == "Old")
				{
					speechSon.son = speech[Random.Range(16, 20)];
				}
				else 
				{
					speechSon.son = speech[Random.Range(0, 4)];
				};
			}
			else if(nameSound.Contains("Paper"))
			{
				suffix = int.Parse(nameSound.Replace("Paper", string.Empty));
				// Paper numbers are offsets into UI starting at 4, so "Paper1" plays UI[5].
				audioS.PlayOneShot(UI[4+suffix]); 
			}
			else if(nameSound.Contains("Computer"))
			{
				suffix = int.Parse(nameSound.Replace("Computer", string.Empty));
				// Suffix 0 or 1 picks randomly between computer[0] and computer[1]; any other
				// number is an exact index, so "Computer3" plays computer[3].
				if(suffix == 0 || suffix == 1) audioS.PlayOneShot(computer[Random.Range(0, 2)]); else audioS.PlayOneShot(computer[suffix]);
			}
			else if(nameSound == "Hurt_Crushed") if(crushed.Length > 0) if(soundGo) AudioSource.PlayClipAtPoint(crushed[Random.Range(0, crushed.Length)], transform.position, PlayerPrefs.GetInt("VolumeSound", 5)/10.0f); else audioS.PlayOneShot(crushed[Random.Range(0, crushed.Length)]); else PlaySound("Hurt"); 
			else if(nameSound == "Hurt_Cut") if(cut.Length > 0) if(soundGo) AudioSource.PlayClipAtPoint(cut[Random.Range(0, cut.Length)], transform.position, PlayerPrefs.GetInt("VolumeSound", 5)/10.0f); else audioS.PlayOneShot(cut[Random.Range(0, cut.Length)]); else PlaySound("Hurt"); 
			else if(nameSound == "Hurt") {
				// As in the Hurt_Crushed and Hurt_Cut branches above, soundGo only chooses between
				// a temporary source at this position and audioS. Those two names fall back to
				// this generic Hurt when their own arrays are empty, and an empty hurt array plays
				// nothing.
				if(hurt.Length > 0) if(soundGo) AudioSource.PlayClipAtPoint(hurt[Random.Range(0, hurt.Length)], transform.position, PlayerPrefs.GetInt("VolumeSound", 5)/10.0f); else audioS.PlayOneShot(hurt[Random.Range(0, hurt.Length)]); 
			}
			else if(nameSound == "Death")
			{
				audioS.PlayOneShot(deathSound);
			}
			else if(nameSound == "WaterSplash")
			{
				if(waterSplash.Length > 0) audioS.PlayOneShot(waterSplash[Random.Range(0, waterSplash.Length)]);
			}
			else if(nameSound == "PickUp")
			{
				audioS.PlayOneShot(pickUp);
			}
			else if(nameSound == "Warp")
			{
				// space needs at least two clips: index 0 for Warp and index 1 for
				// TeleporterReady.
				audioS.PlayOneShot(space[0]);
			}
			else if(nameSound == "TeleporterReady")
			{
				audioS.PlayOneShot(space[1]);
			}
			else if(nameSound == "ChangeSlot")
			{
				audioS.PlayOneShot(UI[0]);
			}
			else if(nameSound == "EcriturePlume")
			{
				audioS.PlayOneShot(UI[1]);
			}
			else if(nameSound == "Negative")
			{
				audioS.PlayOneShot(UI[2]);
			}
			else if(nameSound == "Stun")
			{
				audioS.PlayOneShot(stun);
			}
			else if(nameSound == "XP")
			{
				AudioSource.PlayClipAtPoint(UI[7], transform.position, PlayerPrefs.GetInt("VolumeSound", 5)/10.0f);
			}
			else if(nameSound == "SkillIncreased")
			{
				// Without soundGo this plays UI[3], the same clip as LevelUp, instead of UI[8].
				if(soundGo) AudioSource.PlayClipAtPoint(UI[8], transform.position, PlayerPrefs.GetInt("VolumeSound", 5)/10.0f); else audioS.PlayOneShot(UI[3]); // son increaseskill
			}
			else if(nameSound == "LevelUp")
			{
				AudioSource.PlayClipAtPoint(UI[3], transform.position, PlayerPrefs.GetInt("VolumeSound", 5)/10.0f);
			}
			else if(nameSound == "QuestDone")
			{
				if(soundGo)
				{
					go = Instantiate(soundGo, transform.position, Quaternion.identity) as GameObject;
					((Son)go.GetComponent(typeof(Son))).son = UI[6];
				} 
				else audioS.PlayOneShot(UI[6]);
			}
			else if(nameSound == "Jeter")
			{
				audioS.PlayOneShot(jeter[Random.Range(0, jeter.Length)]);
			}
			else if(nameSound == "WaterStep")
			{
				// Surface names map to fixed or random step indices with exclusive upper bounds,
				// so WoodStep uses 11–12 and StoneStep 15–17; Gluant's index 20 needs at least 21
				// step clips.
				FootStep(6); // Choix du son
			}
			else if(nameSound == "GrassStep")
			{
				FootStep(1); // Choix du son
			}
			else if(nameSound == "WoodStep")
			{
				FootStep(Random.Range(11, 13)); // Choix du son
			}
			else if(nameSound == "LadderStep")
			{
				FootStep(Random.Range(13, 15));
			}
			else if(nameSound == "DirtStep")
			{
				FootStep(Random.Range(9, 11)); // Choix du son
			}
			else if(nameSound == "CarpetStep")
			{
				FootStep(4); // Choix du son
			}
			else if(nameSound == "SandStep")
			{
				FootStep(5); // Choix du son
			}
			else if(nameSound == "MossStep")
			{
				FootStep(Random.Range(7, 9)); // Choix du son
			}
			else if(nameSound == "StoneStep")
			{
				FootStep(Random.Range(15, 18)); // Choix du son
			}
			else if(nameSound == "SnowStep")
			{
				FootStep(Random.Range(18, 20)); // Choix du son
			}
			else if(nameSound == "Gluant")
			{
				FootStep(20); // Choix du son
			}
		}
	}

	/// <summary>
	/// Uses Play rather than PlayOneShot, on extra source 0, or on audioS when source 0 is still
	/// busy, so a quick step does not cut off the previous one. On audioS this replaces the clip
	/// assigned to it. With no step clips nothing plays.
	/// </summary>
	public virtual void FootStep (int id) {
		if(steps.Length == 0) return;

		AudioSource source = audioSources[0];

		if(source.isPlaying) source = audioS;
		source.volume = PlayerPrefs.GetInt("VolumeSound", 5)/10.0f;
		source.clip = steps[id];
		source.Play();
	}

	public virtual void DetectFootstep () {
		// Each detector returns true once it has played a sound; the name-based raycast below runs
		// only when both decline.
		if(TerrainStepDetection()) return;
		if(MeshFootstepDetection()) return;

		var hit = new RaycastHit();
		Vector3 startingPoint = transform.position;
		startingPoint.y += 0.4f;
		// The cast ignores layers 2, 8 and 15.
		int mask = ~((1 << 2) | (1 << 8) | (1 << 15));

		if(Physics.Raycast(startingPoint, Vector3.down * 0.8f, out hit, 10, mask))
		{
			string nameTransform = hit.transform.name;
			string nameTransformMin = nameTransform.ToLower();
			// Grass is matched on the original name in two casings, while the other surfaces use
			// the lowercased copy.
			if(nameTransform.Contains("Grass") || nameTransform.Contains("grass") || nameTransform.Contains("Herbe") || nameTransform.Contains("herbe"))
			{
				PlaySound("GrassStep");
			} 
			else if(nameTransformMin.Contains("sapin") || nameTransformMin.Contains("bois") || nameTransformMin.Contains("wood") || nameTransformMin.Contains("plancher"))
			{
				PlaySound("WoodStep");
			} 
			else if(nameTransformMin.Contains("dirt"))
			{
				PlaySound("DirtStep");
			} 
			else if(nameTransformMin.Contains("carpet") || nameTransformMin.Contains("moquette") || nameTransformMin.Contains("tapis") || nameTransformMin.Contains("tissu"))
			{
				PlaySound("CarpetStep");
			}
			else if(nameTransformMin.Contains("sable") || nameTransformMin.Contains("gravier"))
			{
				PlaySound("SandStep");
			}
			else if(nameTransformMin.Contains("snow"))
			{
				PlaySound("SnowStep");
			}
			else if(nameTransformMin.Contains("watersplash"))
			{
				// The "watersplash" test must stay ahead of the "water" test, or splash surfaces
				// would play a plain water step.
				PlaySound("WaterSplash");
			}
			else if(nameTransformMin.Contains("flaque") || nameTransformMin.Contains("water"))
			{
				PlaySound("WaterStep");
			}
			else if(nameTransformMin.Contains("sol_buissons") || nameTransformMin.Contains("fougere"))
			{
				PlaySound("MossStep");
			}
			else
			{ // default Stone step
				PlaySound("StoneStep");
			}
		}
		else 
		{ // default Stone step
			PlaySound("StoneStep");
		}
	}

	/// <summary>
	/// Converts a world position into alphamap cell coordinates and returns the weight of each
	/// terrain layer there. For example, on a terrain 100 units wide with alphamapWidth 512, a
	/// point 25 units from its corner gives mapX = 25/100*512 = 128. The third dimension of the 1×1
	/// sample holds one weight per layer.
	/// </summary>
	public virtual float[] GetTextureMix (Vector3 worldPos, Vector3 terrainPos, TerrainData terrainData) {
		int mapX = (int)((worldPos.x - terrainPos.x) / terrainData.size.x * terrainData.alphamapWidth);
		int mapZ = (int)((worldPos.z - terrainPos.z) / terrainData.size.z * terrainData.alphamapHeight);
		var splatmapData = terrainData.GetAlphamaps(mapX, mapZ, 1, 1);
		var cellMix = new float[splatmapData.GetUpperBound(2)+1];
		int i;
		for(i = 0; i < cellMix.Length; i++) cellMix[i] = splatmapData[0,0,i];
		return cellMix;
	}

	/// <summary>
	/// Returns true whenever the ray hits an object with a Terrain, after playing the sound its
	/// MeshFootstep lists for the dominant layer; otherwise it returns false, so DetectFootstep
	/// tries the next method.
	/// </summary>
	public virtual bool TerrainStepDetection () {
		var hit = new RaycastHit();
		Vector3 startingPoint = transform.position;
		startingPoint.y += 0.3f;

		if(Physics.Raycast(startingPoint, Vector3.down * 0.4f, out hit, 10))
		{
			var ter = (Terrain)hit.transform.GetComponent(typeof(Terrain));
			var tS = (MeshFootstep)hit.transform.GetComponent(typeof(MeshFootstep));
			if(ter) {

				float[] textureMix = GetTextureMix(hit.point, hit.transform.position, ter.terrainData);
					
				float strongest = 0;
				var strongestIndex = 0;
				int j;
				// The comparison is strict, so on a tie the lower index wins, and all-zero weights
				// give index 0.
				for(j = 0; j < textureMix.Length; j++) 
				{
					if(textureMix[j] > strongest)
					{
						strongestIndex = j;
						strongest = textureMix[j];
					}
				};
					
				// A layer index beyond tS.son falls back to defaultTo, and an empty name becomes
				// StoneStep.
				string soundName = tS.defaultTo;

				if(tS.son.Length > strongestIndex) soundName = tS.son[strongestIndex];

				if(soundName != string.Empty)
				{
					PlaySound(soundName);
					return true;
				}
				else
				{ // default Stone step
					PlaySound("StoneStep");
					return true;
				}			
			}	
		}

		return false;
	}

	/// <summary>
	/// Looks for a MeshFootstep on the hit object, then on its root; a component marked forTerrain
	/// is left to TerrainStepDetection and makes this return false.
	/// </summary>
	public virtual bool MeshFootstepDetection () {
		var hit = new RaycastHit();
		Vector3 startingPoint = transform.position;
		startingPoint.y += 0.3f;

		if(Physics.Raycast(startingPoint, Vector3.down * 0.4f, out hit, 10))
		{
			var tS = (MeshFootstep)hit.transform.GetComponent(typeof(MeshFootstep));
			if(!tS) {
				tS = (MeshFootstep)hit.transform.root.GetComponent(typeof(MeshFootstep));
				if(!tS || (tS && tS.forTerrain)) return false;
			} else {
				if(tS.forTerrain) return false;
			}

			// The horizontal UV times ten gives the index, so u = 0.37 becomes 3. A zero UV
			// returns false so the name-based detection runs instead.
			int textureIndex = (int)(hit.textureCoord.x *10);
			if(hit.textureCoord == Vector2.zero) return false;

			string soundName = tS.GetSound(textureIndex);

			if(soundName != string.Empty)
			{
				print(soundName);
				PlaySound(soundName);
				return true;
			}
			else
			{ // default Stone step
				PlaySound("StoneStep");
				return true;
			}			
		}

		return false;
	}

	/// <summary>
	/// Polls every 0.1 s until a Player-tagged object exists, then points this object's weapon
	/// arrays and stun clip at the Player's own references; the Player must carry an AudioPlayer.
	/// </summary>
	public virtual IEnumerator LoadFromPlayer () {
		AudioPlayer script = null;
		GameObject player = null;
		while(!player) {
			yield return new WaitForSeconds(0.1f);
			player = GameObject.FindGameObjectWithTag("Player");
		}
		script = (AudioPlayer)player.GetComponent(typeof(AudioPlayer));
		hache = script.hache;
		epee = script.epee;
		marteau = script.marteau;
		couteau = script.couteau;
		stun = script.stun;
	}
}
