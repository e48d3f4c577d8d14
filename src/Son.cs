/*
 * Plays a clip through an AudioSource. The volume is an integer PlayerPrefs value divided by 10,
 * and Play(int) picks the clip from sons. Objects with timeBeforeDestroy above 0 destroy
 * themselves after playback. Root objects without a Renderer, and not marked destroyOnLevelLoad,
 * survive scene loads.
 */
using UnityEngine;

[System.Serializable]
public class Son :MonoBehaviour {
	//On ajoute le clip audio que l'on veut jouer
	public AudioClip	son;
	public AudioClip[]	sons;
	
	public AudioSource	audioS;
	
	public float	timeBeforeDestroy = 5;
	public bool	hasPlayed;
	public bool	rightAway;
	public bool	destroyOnLevelLoad;
	public bool	onCollision;
	public bool	onTriggerEnter;

	public int	divisionVolume = 1;

	public string	volumeUsed = "VolumeSound";

	public bool	noNoiseReduction;

	private	float lastPlayedTime;

	public void Start () {
		if(transform.root == transform && timeBeforeDestroy > 0 && !destroyOnLevelLoad && !GetComponent<Renderer>()) {
			gameObject.hideFlags = HideFlags.DontUnloadUnusedAsset;
			DontDestroyOnLoad(gameObject);
		}
		//Au lancement du prefab AudioSon on recupere le component AudioSource
		if(!audioS)
			audioS = GetComponent<AudioSource>();
		//On joue le clip
		if(rightAway) Play();
	}

	public void Play() {
		Play(true);
	}

	public void Play(int id) {
		son = sons[id];
		Play(true);
	}

	public void Play(bool useVolumeOption) {
		// Calls within 0.1 seconds of real time of the previous play are dropped, and hasPlayed is
		// left unchanged.
		if(Time.realtimeSinceStartup-lastPlayedTime >= 0.1f) {
			lastPlayedTime = Time.realtimeSinceStartup;
			if(useVolumeOption) {
				// The default of 7 gives a volume of 0.7.
				audioS.volume = PlayerPrefs.GetInt(volumeUsed, 7) /10.0f;
			}
	
			if(son)
				audioS.clip = son;
			audioS.Play();
			hasPlayed = true;
		}
	}

	public void Update() {
		// Destruction waits until the clip has stopped and timeBeforeDestroy seconds have passed
		// since it started. A 2-second clip with 5 goes at 5 seconds, while an 8-second clip goes
		// when it ends.
		if(timeBeforeDestroy>0 && hasPlayed && !audioS.isPlaying) {
			if(Time.realtimeSinceStartup >= lastPlayedTime+timeBeforeDestroy)
				Destroy(gameObject);
		}
	}

	public void DivideVolume(int division) {
		audioS.volume = GetComponent<AudioSource>().volume/division;
	}

	public void SetAsGlobal() {
		audioS.minDistance = 0;
		audioS.maxDistance = 1000;
	}

	public void OnCollisionEnter(Collision coli) {
		if(audioS && onCollision) {
			if(!audioS.isPlaying) {
				audioS.volume = PlayerPrefs.GetInt("VolumeSound", 7) /10.0f;
	
				if(!noNoiseReduction)  {
					// Volume scales with impact speed, capped at 4. The default 0.7 divided by 8
					// is 0.0875, so a speed of 2 with divisionVolume 1 gives 0.175 and the most
					// possible is 0.35.
					float force = coli.relativeVelocity.magnitude;
					audioS.volume = audioS.volume/8;
					audioS.volume = audioS.volume/divisionVolume;
					if(force>4)
						force=4;
					audioS.volume = audioS.volume*force;
				}
				// False keeps the volume computed above.
				Play(false);
			}
		}
	}
	
	public void OnTriggerEnter(Collider col) {
		if(onTriggerEnter)
			if(!col.isTrigger){
				audioS.volume = PlayerPrefs.GetInt("VolumeSound", 7) /10.0f;
				Play(false);
			}
	}
}
