/*
 * On collision, pushes any body that has a Rigidbody along this object's forward axis, scaled by
 * that body's mass.
 */
using UnityEngine;

public class Propulsion : MonoBehaviour {

	public int force = 5;


	public void OnCollisionEnter (Collision col) {
		Rigidbody rb = col.transform.GetComponent<Rigidbody> ();
		if (rb) {
			print ("propulsion " + Time.timeSinceLevelLoad);
			rb.AddForce (force * 100 * rb.mass * transform.forward);
		}
	}
}
