/*
 * Makes a skeleton NPC that lies as a pile of loose bones until the player is near with a clear
 * line of sight, then pulls each bone back into its pose and brings the NPC to life. Awake
 * disables the NPC's gameplay components and wraps each listed part in a PartSkeleton, which
 * records its pose and throws it loose as a physics body. Update finds the player, tests for
 * activation, then eases the bones home each frame. Once every bone is placed, FinishRebuild
 * re-enables the components and makes the NPC a player ally.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;
using UnityScript.Lang;
using System.Collections;

[Serializable]
public class TasSkeleton : MonoBehaviour
{
	private GameObject playerGo;
	private Transform playerTr;
	private bool isEditor;
	private bool rebuilding;
	public Transform[] parts;
	private PartSkeleton[] partSkeleton;
	public float distanceMinPlayerPourActivation = 5;

	[Serializable]
	private class PartSkeleton
	{
		public Transform trans;
		public GameObject go;
		public Transform parent;
		public Vector3 pos;
		public Quaternion rot;
		public bool enPlace;

		public PartSkeleton (Transform newTrans)
		{
			trans = newTrans;
			go = trans.gameObject;
			parent = trans.parent;
			pos = trans.localPosition;
			rot = trans.localRotation;
			FallInPile ();
		}

		public virtual void FallInPile ()
		{
			// A convex MeshCollider is added when the part has no collider, because a moving
			// Rigidbody cannot use a non-convex mesh collider.
			if (!(go.GetComponent (typeof(Collider))))
				go.AddComponent (typeof(MeshCollider));
			if ((go.GetComponent (typeof(MeshCollider)) as MeshCollider))
				(go.GetComponent (typeof(MeshCollider)) as MeshCollider).convex = true;
			var rigidBody = go.GetComponent (typeof(Rigidbody)) as Rigidbody;
			if ((trans.GetComponent (typeof(Animator)) as Animator))
				(trans.GetComponent (typeof(Animator)) as Animator).enabled = false;
			// Unparenting lets each bone fall on its own. It gets a random orientation, is lifted
			// 0.5 units and receives a 50-unit upward force so the parts scatter.
			trans.parent = null;
			trans.localEulerAngles = new Vector3 (UnityEngine.Random.Range (0, 360), UnityEngine.Random.Range (0, 360), UnityEngine.Random.Range (0, 360));
			var newY = trans.position.y + 0.5f;
			var position = trans.position;
			position.y = newY;
			trans.position = position;
			if (!(rigidBody))
				rigidBody = go.AddComponent (typeof(Rigidbody)) as Rigidbody;
			rigidBody.AddForce (Vector3.up * 50);
			enPlace = false;
		}

		public virtual void Rebuild ()
		{
			UnityEngine.Object.Destroy (go.GetComponent (typeof(Collider)) as Collider);
			UnityEngine.Object.Destroy (go.GetComponent (typeof(Rigidbody)) as Rigidbody);
			// Restoring the saved parent makes the saved local position and rotation apply in the
			// skeleton's own space again.
			trans.parent = parent;
		}

		public virtual void FinishRebuild ()
		{
			trans.localPosition = pos;
			trans.localRotation = rot;
			if ((trans.GetComponent (typeof(Animator)) as Animator))
				(trans.GetComponent (typeof(Animator)) as Animator).enabled = true;
		}
	}

	public virtual void Awake ()
	{
		isEditor = Application.isEditor;
		(GetComponent (typeof(Inventory)) as Inventory).enabled = false;
		(GetComponent (typeof(NPC)) as NPC).enabled = false;
		(GetComponent (typeof(Collider)) as Collider).enabled = false;
		(GetComponent (typeof(Equipement)) as Equipement).enabled = false;
		((GetComponent (typeof(Equipement)) as Equipement)).PrepareStartingStuff (0);
		SetSkeletonPos ();
	}

	public virtual void SetSkeletonPos ()
	{
		partSkeleton = new PartSkeleton [parts.Length];
		var index = 0;
		while (index < parts.Length) {
			partSkeleton [index] = new PartSkeleton (parts [index]);
			index++;
		}
	}

	public virtual void Update ()
	{
		// In the editor, F4 removes only this component and leaves the bones where they lie.
		if (isEditor)
			if (Input.GetKeyDown (KeyCode.F4))
				Destroy (this);
		// Nothing happens until an object tagged Player exists; the search repeats every frame
		// until one is found.
		if (!(playerTr)) {
			playerGo = GameObject.FindGameObjectWithTag ("Player");
			if ((playerGo))
				playerTr = playerGo.transform;
			else
				return;
		}
		if (rebuilding) {
			var placedCount = 0;
			var index = 0;
			while (index < partSkeleton.Length) {
				if (partSkeleton [index].enPlace)
					placedCount++;
				else if ((!partSkeleton [index].enPlace) && (partSkeleton [index].trans.localPosition != partSkeleton [index].pos)) {
					partSkeleton [index].Rebuild ();
					// Each unplaced bone moves 10% of the way to its saved position per frame, so
					// the gap shrinks geometrically. A gap of 1 unit drops below the 0.05 snap
					// distance after 29 frames, since 0.9^29 ≈ 0.047.
					partSkeleton [index].trans.localPosition = Vector3.Lerp (partSkeleton [index].trans.localPosition, partSkeleton [index].pos, 0.1f);
					var rot = Quaternion.Euler (partSkeleton [index].rot.x, partSkeleton [index].rot.y, partSkeleton [index].rot.z);
					partSkeleton [index].trans.localRotation = Quaternion.Lerp (partSkeleton [index].trans.localRotation, rot, 0.1f);
					if (Vector3.Distance (partSkeleton [index].trans.localPosition, partSkeleton [index].pos) < 0.05f) {
						partSkeleton [index].FinishRebuild ();
						partSkeleton [index].enPlace = true;
					}
				}
				// Checked inside the loop; the component is disabled as soon as every bone is
				// placed so it fires only once.
				if (placedCount == partSkeleton.Length) {
					this.enabled = false;
					StartCoroutine (FinishRebuild ());
				}
				index++;
			}
		} else {
			// A distance of 0 or less turns off proximity activation, leaving Activation as the
			// only way to start rebuilding.
			if (distanceMinPlayerPourActivation > 0) {
				var playerSkeletonDist = new Vector3[2];
				playerSkeletonDist [0] = this.transform.position;
				playerSkeletonDist [1] = playerTr.position;
				// Both points are raised 0.5 units, so the distance and linecast are measured
				// above each object's origin.
				playerSkeletonDist [0].y += 0.5f;
				playerSkeletonDist [1].y += 0.5f;
				if (Vector3.Distance (playerSkeletonDist [0], playerSkeletonDist [1]) < distanceMinPlayerPourActivation) {
					var hitSomething = default(RaycastHit);
					var layerMask = -39173;
					// Rebuilding starts only when the linecast between the two points hits nothing
					// on the masked layers.
					if (!(Physics.Linecast (playerSkeletonDist [0], playerSkeletonDist [1], out hitSomething, layerMask)))
						Activation ();
				}
			}
		}
	}

	public virtual void Activation ()
	{
		rebuilding = true;
	}

	public virtual IEnumerator FinishRebuild ()
	{
		var sNPC = GetComponent (typeof(NPC)) as NPC;
		(GetComponent (typeof(Collider)) as Collider).enabled = true;
		if ((GetComponent (typeof(Inventory)) as Inventory))
			(GetComponent (typeof(Inventory)) as Inventory).enabled = true;
		if ((GetComponent (typeof(Equipement)) as Equipement)) {
			(GetComponent (typeof(Equipement)) as Equipement).teteComplete = null;
			(GetComponent (typeof(Equipement)) as Equipement).enabled = true;
		}
		StartCoroutine ((GetComponent (typeof(AnimatorManager)) as AnimatorManager).Start ());
		sNPC.enabled = true;
		// The wait lets the newly enabled NPC and AnimatorManager run before the ally faction is
		// set.
		yield return new WaitForSeconds (0.1f);
		sNPC.IsAlly (Faction.Player, playerTr);
		this.enabled = false;
	}
}
