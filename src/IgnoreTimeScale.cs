/*
 * Keeps a particle system and its children playing during a pause by simulating them with unscaled
 * time.
 */
using UnityEngine;

[System.Serializable]
public class IgnoreTimeScale : MonoBehaviour {

	public ParticleSystem particleS;

	public void Start () {
		particleS = GetComponent<ParticleSystem>();
	}

	public void Update () {
		if(Time.timeScale < 0.01f)
			particleS.Simulate(Time.unscaledDeltaTime, true, false);
	}
}
