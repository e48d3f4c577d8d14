/*
 * A stationary shooter. Each frame it waits for the player transform published in StaticVariables.
 * Then, if line of sight is clear (when enabled) and the player is within 8 units, it fires its
 * launcher each time the Timer's "Shoot" cooldown elapses. A blocked view resets that cooldown.
 */
using UnityEngine;

// Tourelle

[System.Serializable]
public class Spitter : MonoBehaviour {

public Stats sStats;
public LanceurProjectile sLanceurProjectile; //Lanceur de projectiles
public SmoothLookAt slookAtRotation;
private bool arena;
private bool isEditor;
private Transform playerTr;

public float cooldown = 3;
private Timer Timers; //Minuteur.
public bool useLineOfSight = true;

public virtual void Awake() {
	isEditor = Application.isEditor;
	if (GameObject.Find("Arena Manager")) {
	arena = true;
	}
	Timers = GetComponent(typeof(Timer)) as Timer;
	if (!sLanceurProjectile) {
	Debug.LogError("Must have a projectile launcher linked");
	}
}

public virtual void Update() {
	if (!playerTr) {
		playerTr = StaticVariables.playerTr;
		return;
	}

	if (isEditor) { //Touche de test de mort
		if (Input.GetKeyDown(KeyCode.F4) && sStats.vie.cur > 0) {
		sStats.TakeDamage(9999, "","", playerTr, Vector2.zero, Vector2.zero);
		}
	}

	if (useLineOfSight) {
		if (!LineOfSight()) {
			return;
		}
	}

	if (Vector3.Distance(playerTr.position, transform.position) < 8 && Timers.AutomaticCooldown("Shoot", cooldown)) {
		sLanceurProjectile.Shoot();
	}
}

public virtual bool LineOfSight() {
	RaycastHit hit = new RaycastHit();
	// The mask is inverted, so the layers it lists are skipped by the linecast and every other
	// layer can block the view.
	int ignoreLayerMask = 35076;
	ignoreLayerMask = ~ignoreLayerMask;

	// The ray starts 0.4 units above the pivot and ends at the player's pivot. Any hit in between
	// counts as blocked.
	if (!Physics.Linecast(new Vector3(transform.position.x,transform.position.y + 0.4f,transform.position.z), playerTr.position, out hit, ignoreLayerMask)) {
	return true;
	}
	else {
	Timers.Reset("Shoot");
	return false;
	}

}

/// <summary>
/// Stops aiming, shooting and this script's Update. In an arena, the whole object is also
/// deactivated.
/// </summary>
public virtual void Death() {
	slookAtRotation.enabled = false;
	tag = "Untagged";
	sLanceurProjectile.enabled = false;
	enabled = false;
	if (arena) {
		gameObject.SetActive(false);
	}
}

} // class Spitter
