/*
 * Keeps an AudioSource's volume in step with the "VolumeSound" preference every frame, can start
 * it after a delay, and replays it when it stops, waiting loopEvery seconds through the Timer's
 * "SoundLoop" entry.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class AudioVolume : MonoBehaviour {
	
	Timer Timers; 

	AudioSource audioS;

	public float startdelay  = -1;

	public bool loop ;

	public float loopEvery  = -1;

	bool delayDone ;

	/// <summary>
	/// Zero means no scaling; 0.5 with a stored preference of 7 gives 0.35.
	/// </summary>
	public float volumeMultipli ;
	
	IEnumerator Start () {
		audioS = (AudioSource)GetComponent(typeof(AudioSource));
		Timers = (Timer)GetComponent(typeof(Timer));
		SetVolume();
		if(startdelay != -1) {
			yield return new WaitForSeconds(startdelay);
			if(Timers) Timers.Reset("SoundLoop");
			audioS.Play();
		}
		delayDone = true;
	}

	void Update () {
		SetVolume();
		if(!audioS.isPlaying && loop && delayDone) {
			if(loopEvery != -1)
			{
				if(!Timers.Cooldown("SoundLoop", loopEvery)) return;
				Timers.Reset("SoundLoop");
			}
			if(audioS.enabled) audioS.Play();
		}
	}
	
	public virtual void SetVolume () {
		float tmp = PlayerPrefs.GetInt("VolumeSound", 7)/10.0f;
		if(volumeMultipli != 0) audioS.volume = tmp*volumeMultipli; else audioS.volume = tmp;
	}
}
