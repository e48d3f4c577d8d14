/*
 * Each of the four Unity collision and trigger callbacks passes the transform it touched to
 * Triggered, but only when appliedWhen holds the matching ProjectileTriggering value, so exactly
 * one kind of contact reacts.
 */
using UnityEngine;

public partial class ProjectileV3 : MonoBehaviour {

	/// <summary>
	/// None matches no callback, so with it Triggered is never called.
	/// </summary>
	private enum ProjectileTriggering {
		None,
		OnCollisionEnter,
		OnCollisionStay,
		OnTriggerEnter,
		OnTriggerStay,
	}

	[Header ("Damages")]
	public int damages;
	public bool damagesFromStats;
	public float appliedAfterDelay;

	[Header ("Faction")]
	public Faction faction;
	public bool alwaysHitPlayer;

	public bool crashOnWalls = true;

	public void Triggered (Transform target) {
		
	}

	public void OnTriggerEnter (Collider col) {
		if (appliedWhen == ProjectileTriggering.OnTriggerEnter) Triggered (col.transform);
	}

	public void OnTriggerStay (Collider col) {
		if (appliedWhen == ProjectileTriggering.OnTriggerStay) Triggered (col.transform);
	}

	public void OnCollisionEnter (Collision col) {
		if (appliedWhen == ProjectileTriggering.OnCollisionEnter) Triggered (col.transform);
	}

	public void OnCollisionStay (Collision col) {
		if (appliedWhen == ProjectileTriggering.OnCollisionStay) Triggered (col.transform);
	}

}
