using UnityEngine;
using System.Collections;

public class ChangeScale : MonoBehaviour {

	public Vector3[] minMaxLocal = new Vector3[2]; //premier set pour le plus petit, le deuxieme pour le plus grand
	public float speed = 1;
	bool sensToBig = false;
	public bool started;

	/// <summary>
	/// The stored min and max are offsets that become absolute here, e.g. min (-0.1,-0.1,-0.1) on
	/// scale 1 gives 0.9.
	/// </summary>
	public IEnumerator Start () {
		minMaxLocal[0] += transform.localScale;
		minMaxLocal[1] += transform.localScale;
		// A random delay between 0.01 and 1.1 s keeps several objects from pulsing in step.
		yield return new WaitForSeconds(Random.Range (0.01f, 1.1f));
		started = true;
	}
	
	public void Update () {
		if (!started) return;
		if (!sensToBig) {
			// Lerp's t depends on timeScale, not deltaTime, so the speed follows frame rate; at
			// speed 1 the target is reached in one frame.
			transform.localScale = Vector3.Lerp (transform.localScale, minMaxLocal[0], speed * Time.timeScale); //temps pour atteindre le plus petit
			// The direction flips once the scale is within 0.05 of the target, since Lerp only
			// approaches it.
			if (Vector3.Distance (transform.localScale, minMaxLocal[0]) < 0.05f) sensToBig = !sensToBig;
		}
		else {
			transform.localScale = Vector3.Lerp(transform.localScale, minMaxLocal[1], speed * Time.timeScale); //temps pour atteindre le plus grand apres...
			if (Vector3.Distance (transform.localScale, minMaxLocal[1]) < 0.05f) sensToBig = !sensToBig;
		}
	}
}
