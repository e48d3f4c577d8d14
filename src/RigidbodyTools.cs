/*
 * Removes this object's Rigidbody destroyRbAfter seconds after start; zero or less keeps it.
 */
using UnityEngine;
using System.Collections;

public class RigidbodyTools : MonoBehaviour {

	public float destroyRbAfter;

	public IEnumerator Start () {
		if (destroyRbAfter > 0) {
			yield return new WaitForSeconds (destroyRbAfter);
			Destroy (GetComponent<Rigidbody> ());
		}
	}
}
