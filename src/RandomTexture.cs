/*
 * Sets a renderer's material or texture from arrays, either by the saved language index or at
 * random, and can then cycle through them on a timer.
 */
using UnityEngine;

// Material > Textures

public class RandomTexture : MonoBehaviour {

	public Material[] materials;
	public Texture2D[] textures;
	public bool accordingToLanguage;

	private Renderer rend;

	[Header ("Animation")]
	public float decalageDebutAnimation; // Time.time + decalage
	[Tooltip ("Plus c'est bas, plus l'anim joue vite")]
	public float speedAnimation;

	private int progress;
	public float[] nextStep;


	public void Awake () {

		rend = GetComponent<Renderer> ();
		if (accordingToLanguage) {
			// The language index chooses a material first and falls back to a texture only when
			// materials has no entry at that index.
			int playerLanguage = PlayerPrefs.GetInt ("Language", 0);
			if (materials.Length > playerLanguage) rend.material = materials[playerLanguage];
			else if (textures.Length > playerLanguage) rend.material.mainTexture = textures[playerLanguage];
			else print (transform.root.name + " -> Ce panneau n'a pas de texture décrivant où il mène");
		}

		else {
			if (materials.Length > 0) rend.material = materials[Random.Range (0, materials.Length)];
			if (textures.Length > 0) rend.material.mainTexture = textures[Random.Range (0, textures.Length)];
		}

		if (speedAnimation > 0)
			InvokeRepeating ("Cycle", decalageDebutAnimation, speedAnimation);
	}

	public void Cycle () {

		// progress is incremented before use, so with three materials the frames run 1, 2, 0, 1.
		progress ++;

		if (materials.Length > 0) {
			if (materials.Length == progress) progress = 0;
			rend.material = materials[progress];
		} else if (textures.Length > 0) {
			if (textures.Length == progress) progress = 0;
			rend.material.mainTexture = textures[progress];
		}

		// nextStep is read with the same index, so it needs one delay per frame; each step
		// restarts the timer with that frame's delay.
		if (nextStep.Length > 0) {
			CancelInvoke ("Cycle");
			InvokeRepeating ("Cycle", nextStep[progress], nextStep[progress]);
		}
	}


	public void OnLanguageChanged () { if (accordingToLanguage) Awake(); }
}
