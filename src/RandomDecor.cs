/*
 * At start, gives the renderer one random material, or one random texture when mats is empty.
 */
using UnityEngine;


[AddComponentMenu ("Scripts Triés/Objets/Random Decor")]
public class RandomDecor : MonoBehaviour {

	public Material[] mats;
	public Texture2D[] textures;
	public int[] chances;

	public void Start () {
		int randUse = 0;
		if (mats.Length != 0) {
			randUse = Random.Range (0, mats.Length);

			// When chances has one entry per choice, a roll of 0 to 100 must be at or below that
			// entry or Start picks again, so a chance of 50 passes on 51 of 101 rolls.
			if (chances.Length == mats.Length) if (Random.Range(0,101) <= chances[randUse]) GetComponent<Renderer> ().material = mats[randUse];
			else Start();
			else GetComponent<Renderer> ().material = mats[randUse];
		} else {
			randUse = Random.Range (0, textures.Length);

			if (chances.Length == textures.Length) if (Random.Range(0,101) <= chances[randUse]) GetComponent<Renderer> ().material.mainTexture = textures[randUse];
			else Start();
			else GetComponent<Renderer> ().material.mainTexture = textures[randUse];
		}
	}
}
