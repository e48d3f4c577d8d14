/*
 * While the player touches this object, the vertical part of global gravity is zeroed for every
 * rigidbody. Leaving contact sets it to -9.81, and OnGUI draws the current value.
 */
using UnityEngine;

[System.Serializable]
public class Stairs: MonoBehaviour {

public virtual void OnCollisionEnter(Collision coli) {
	Transform tr = coli.transform;
	if (tr.CompareTag("Player")) {
	print ("Player collided");
	Physics.gravity = new Vector3(Physics.gravity.x, 0, Physics.gravity.z);
	}
}

public virtual void OnCollisionExit(Collision coli) {
	Transform tr = coli.transform;
	if (tr.CompareTag("Player")) {
	Physics.gravity = new Vector3(Physics.gravity.x, -9.81f, Physics.gravity.z);
	}
}

public virtual void OnGUI () {
	GUI.Label (new Rect (5, 5, 150, 40), ""+Physics.gravity.y);
}

} // class Stairs
