/*
 * Animates an object either by sliding a quad's UVs across a horizontal strip of nombreCases cells
 * or by swapping the material's main texture from frames. Start turns animation on briefly, off
 * for decalageDebut seconds, then on again, and Update picks the frame from global Time.time while
 * started is set.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
[AddComponentMenu("Scripts Triés/Objets/Animation 2D")]
public class Animation2D : MonoBehaviour {

	[Header("UVs")]
	public bool UVMap;
	public int nombreCases;
	[Header("Textures")]
	public Texture2D[] frames;
	public float framesPerSecond = 10;
	[Header("General")]
	public float decalageDebut;
	[HideInInspector]
	public bool started;

	public virtual void Awake() {
		// Cleared at wake-up, before any frame or UV is written.
		gameObject.isStatic = false;
	}

	/// <summary>
	/// The delay only gates playback: frames are still indexed from Time.time since load, not from
	/// when playback resumed.
	/// </summary>
	public virtual IEnumerator Start() {
		started = true;
		yield return new WaitForSeconds (0.1f);
		started = false;
		yield return new WaitForSeconds (decalageDebut);
		started = true;
	}

	public virtual void Update() {
		if(started) {
			// Example: Time.time 2.35 at 10 fps gives frame 23, which becomes cell 3 with
			// nombreCases 4, so the offset is 0.75.
			int index = (int)(Time.time * framesPerSecond);
			//Si l'on travaille avec des UVs
			if(UVMap) {
				//Restet the animation when it reaches its end
				index = index % nombreCases;

				float offset = (index * 1 + 0f) / (nombreCases + 0f);

				ChangeUV (offset);
			} else {
				//Reset
				index = index % frames.Length;

				//Set the needed frame to render
				GetComponent<Renderer> ().material.mainTexture = frames [index];
			}
		}
	}

	/// <summary>
	/// Writes exactly four UVs covering one cell of width 1/nombreCases starting at offset, so the
	/// mesh must have four vertices in this corner order.
	/// </summary>
	public virtual void ChangeUV(float offset) {
		Vector2[] uv = new Vector2[4];
		
		uv [0].x = offset;
		uv [1].x = offset + (1f / (nombreCases + 0f));
		uv [2].x = offset + (1f / (nombreCases + 0f));
		uv [3].x = offset;
		
		uv [0].y = 0;
		uv [1].y = 1;
		uv [2].y = 0;
		uv [3].y = 1;
		
		((MeshFilter)GetComponent (typeof(MeshFilter))).mesh.uv = uv;
	}
}
