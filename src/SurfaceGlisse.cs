/*
 * While a Player-tagged body touches this collider, its Deplacement has isGliding set, and the
 * flag is cleared when contact ends; with giveJump false, or on a Player without Deplacement,
 * nothing changes.
 */
using System;
using UnityEngine;

[Serializable]
public class SurfaceGlisse : MonoBehaviour
{
	public bool giveJump = true;

	public virtual void OnCollisionStay (Collision colis)
	{
		var other = colis.collider as Collider;
		if (!(giveJump && other.tag == "Player"))
			return;
		var script = other.transform.GetComponent (typeof(Deplacement)) as Deplacement;
		if ((script))
			script.isGliding = true;
	}

	public virtual void OnCollisionExit (Collision colis)
	{
		MonoBehaviour.print ("Exit");
		var other = colis.collider as Collider;
		if (!(giveJump && other.tag == "Player"))
			return;
		var script = other.transform.GetComponent (typeof(Deplacement)) as Deplacement;
		if ((script))
			script.isGliding = false;
	}
}
