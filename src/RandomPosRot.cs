/*
 * Gives an object a random starting rotation, then each frame spins it and eases its position
 * toward an offset, optionally going back and forth between that offset and its start. Awake sets
 * the rotation and records the start position, Start releases Update after the delay, and Update
 * moves the object, skipping paused frames unless evenOnGamePause is set.
 */
using UnityEngine;
using System.Collections;

public class RandomPosRot : MonoBehaviour {

	private Son sSon;

	[Header ("Rotation")]
	public bool randPosX;
	public bool randPosY;
	public bool randPosZ;

	public bool randRotX;
	public bool randRotY;
	public bool randRotZ;
	public bool lockedOn90Degrees;

	public Vector3 speedRot;

	/// <summary>
	/// Any other value turns rotation off; all three modes step once per frame, not per second.
	/// </summary>
	public int rotMode; // 0 = lerp | 1 = add | 2 = assigne

	[Header ("Position")]
	public Vector3 changementPos;
	public bool loop;
	public bool playSoundOnChange; // Lié à loop

	public float vitesseChangementPos;
	/// <summary>
	/// Multiplies changementPos, so the target alternates between the offset point (1) and
	/// startingPos itself (0).
	/// </summary>
	private int sens = 1; // 1 = positif | 0 changer de sens

	private Vector3 startingPos; // Position lors de l'Awake -> permet de reset au fur et à mesure à la position d'avant

	[Header ("Divers")]
	public bool evenOnGamePause;

	private bool started;

	[Tooltip ("En secondes")]
	public float delay;

	public bool leaveParentBeforeChange;
	private Transform parent;

	private Transform trans;

	public void Awake () {
		sSon = GetComponent<Son> ();
		trans = transform;
		startingPos = trans.position;

		// With no parent, local angles equal world angles, so the random rotation is applied in
		// world space and reparenting keeps it.
		if (leaveParentBeforeChange) {
			parent = transform.parent;
			transform.parent = null;
		}

		if (!lockedOn90Degrees) {
			if (randRotX) trans.localEulerAngles = new Vector3 (Random.Range (0,360), trans.localEulerAngles.y, trans.localEulerAngles.z);
			if (randRotY) trans.localEulerAngles = new Vector3 (trans.localEulerAngles.x, Random.Range (0,360), trans.localEulerAngles.z);
			if (randRotZ) trans.localEulerAngles = new Vector3 (trans.localEulerAngles.x, trans.localEulerAngles.y, Random.Range (0,360));
		} else {
			// Random.Range with integer bounds excludes the maximum, so each axis gets 0, 90 or
			// 180 degrees.
			if (randRotX) trans.localEulerAngles = new Vector3 (Random.Range (0,3) * 90, trans.localEulerAngles.y, trans.localEulerAngles.z);
			if (randRotY) trans.localEulerAngles = new Vector3 (trans.localEulerAngles.x, Random.Range (0,3) * 90, trans.localEulerAngles.z);
			if (randRotZ) trans.localEulerAngles = new Vector3 (trans.localEulerAngles.x, trans.localEulerAngles.y, Random.Range (0,3) * 90);
		}

		if (leaveParentBeforeChange) transform.parent = parent;
	}

	public IEnumerator Start () {
		yield return new WaitForSeconds (delay);
		if (playSoundOnChange && sSon) sSon.Play ();
		started = true;
	}

	public void Update () {
		if (!evenOnGamePause && Time.timeScale == 0) return;
		// With a zero delay, Update runs at once without waiting for Start.
		if (delay > 0 && !started) return;

		if (rotMode == 0) {
			if (speedRot.x > 0) trans.RotateAroundLocal (Vector3.right, speedRot.x/10);
			if (speedRot.y > 0) trans.RotateAroundLocal (Vector3.up, speedRot.y/10);
			if (speedRot.z > 0) trans.RotateAroundLocal (Vector3.forward, speedRot.z/10);
		} else if (rotMode == 1) {
			trans.Rotate (Vector3.right, speedRot.x);
			trans.Rotate (Vector3.up, speedRot.y);
			trans.Rotate (Vector3.forward, speedRot.z);
		} else if (rotMode == 2) {
			trans.localEulerAngles = new Vector3 (trans.localEulerAngles.x + speedRot.x, trans.localEulerAngles.y, trans.localEulerAngles.z);
			trans.localEulerAngles = new Vector3 (trans.localEulerAngles.x, trans.localEulerAngles.y + speedRot.y, trans.localEulerAngles.z);
			trans.localEulerAngles = new Vector3 (trans.localEulerAngles.x, trans.localEulerAngles.y, trans.localEulerAngles.z + speedRot.z);
		}

		// Position
		if (changementPos != Vector3.zero) {
			// Each frame covers the fraction vitesseChangementPos of the remaining distance: at
			// 0.1 and an offset of 2 units, the first step moves 0.2, the next 0.18.
			transform.position = Vector3.Lerp (trans.position, startingPos + changementPos * sens, vitesseChangementPos);

			// The lerp only approaches its target, so being within 0.005 units counts as arriving.
			if (loop && Vector3.Distance (transform.position, startingPos + changementPos * sens) < 0.005f) {
				if (sens == 1) sens = 0;
				else sens = 1;
				if (playSoundOnChange && sSon) sSon.Play();
			}
		}
	}

	public void SetStartingPos (Vector3 startPosR) { startingPos = startPosR; } // Pour la gestion fleurs & plantes dans PlayerController
}
