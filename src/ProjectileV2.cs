using UnityEngine;

///see~ ProjectileV3
public class ProjectileV2 : MonoBehaviour {

	private Timer Timers;
	private AudioPlayer sAudioPlayer;
	private Explosif sExplosif;
	private ParticleSystem particles;

	private AudioSource audioS;
	private Collider myCollider;
	private Rigidbody rigidb;

	[HideInInspector]
	public SkillEnum skillToImprove;

	[Header ("Projectile")]
	public bool neverDespawn;
	public int chanceDestroyOnImpact;
	public bool canBeSentBack = true;

	[Header ("Damages")]
	public int damages;
	public float everyXSeconds;
	public float multiplicateurDegats;
	public bool lethal = true;

	public string typeDamages;

	/* value.x = Percentage of armor/magics powers to ignore. value.y = Percentage of armor/magics powers to add.
		If you want to add a percentage of armor powers as damage -> value(0.1 , -0.1) */
	public Vector2 damageArmor;
	public Vector2 armorPenetration;

	[Header ("Faction")]
	public Faction faction;
	public bool hatePlayer;
	public bool dontKillNPC;

	[Header ("Movement")]
	public Vector3 linearSpeed;
	public float forwardThrust;
	[Tooltip ("Force si on lance l'objet avec la fonction Throw() -> comme pour les armes de jet. Default 600")]
	public int forceFromThrow = 600;
	public bool looksTowardsVelocity;

	/// <summary>
	/// Filled on trigger enter and emptied on trigger exit; periodic damage in Update hits every
	/// entry.
	/// </summary>
	private UnityScript.Lang.Array targetsStats; // Gerer ce qui rentre et sort de la zone de collision
	[Header ("Lanceur")]
	public Transform lanceur;
	public Stats sLanceurStats;

	public Objet armeLanceur;

	private float creationTime;

	/// <summary>
	/// Explosive projectiles take their weapon from their own Objet, so the launcher's attack uses
	/// this object's stats.
	/// </summary>
	public void Awake () {
		myCollider = GetComponent<Collider> ();
		Timers = GetComponent<Timer> ();
		audioS = GetComponent<AudioSource> ();
		particles = GetComponent<ParticleSystem> ();
		sExplosif = GetComponent<Explosif> ();
		if (sExplosif) armeLanceur = GetComponent<Objet> ();
		rigidb = GetComponent<Rigidbody> ();

		// The root AudioPlayer wins over one on this object.
		sAudioPlayer = transform.root.GetComponent<AudioPlayer> ();
		if (!sAudioPlayer) sAudioPlayer = GetComponent<AudioPlayer> ();
	}

	public void Start () {
		// With no launcher given, the projectile treats its own root as the launcher.
		if (!lanceur) GetLanceur (transform);

		creationTime = Time.realtimeSinceStartup;
		// Ne marche pas en Awake

		if (multiplicateurDegats == 0) multiplicateurDegats = 1;
	}

	/// <summary>
	/// Takes the root of the given transform, so passing any child of the thrower is enough.
	/// </summary>
	public void GetLanceur (Transform lanceurR) {
		lanceur = lanceurR.root;

		sLanceurStats = lanceur.GetComponent<Stats> ();
		if (!sLanceurStats) sLanceurStats = lanceur.GetComponentInChildren<Stats> ();

		// Ignorer les collisions entre le lanceur et le projectile
		if (myCollider) {
			Collider[] coliders;
			coliders = lanceur.root.GetComponentsInChildren<Collider> ();
			foreach (Collider coli in coliders) Physics.IgnoreCollision (myCollider, coli);
		}
	}

	/// <summary>
	/// Off stops particle looping and sound and makes the projectile harmless; on restores all
	/// three.
	/// </summary>
	public void Activer (bool state) {
		if (particles) {
			particles.loop = state;
			particles.Play ();
		}
		if (audioS) audioS.enabled = state;
		lethal = state;
	}

	public void Update () {
		// Created lazily so only periodic projectiles allocate the list.
		if (targetsStats == null && everyXSeconds > 0) targetsStats = new UnityScript.Lang.Array();
		// The shared cooldown fires once every everyXSeconds, e.g. 0.5 gives two hits per second
		// on each target inside.
		if (lethal && everyXSeconds > 0 && targetsStats.length > 0 && Timers.AutomaticCooldown ("PeriodicDamages", everyXSeconds, true)) {
			foreach (Stats _targetStats in targetsStats)
				if (_targetStats)
					if (!dontKillNPC || _targetStats.gameObject.tag == "Player") {
						_targetStats.TakeDamage ((int)(damages * multiplicateurDegats), typeDamages, "", lanceur, damageArmor, armorPenetration);
						if (sAudioPlayer) sAudioPlayer.PlaySound (sAudioPlayer.attaqueSon[0]);
					}
		}

		// Moves by linearSpeed every frame, so the speed depends on frame rate.
		if (linearSpeed != Vector3.zero) transform.position += linearSpeed;
		// Only while lethal, so a disarmed projectile can tumble freely.
		if (looksTowardsVelocity && rigidb && lethal) transform.rotation = Quaternion.LookRotation (rigidb.velocity);
		if (forwardThrust != 0 && rigidb) rigidb.AddForce (transform.forward * forwardThrust);
	}

	public void Throw () { Throw (forceFromThrow); }
	
	public void Throw (float forceR) { rigidb.AddRelativeForce (Vector3.forward * forceR); }

	public void OnCollisionEnter (Collision col) {
		if (!lethal) return;
		// For the first second a BlobBall only reacts to creatures and the player, and it never
		// reacts to another BlobBall.
		if (gameObject.CompareTag ("BlobBall"))
			if (col.transform.CompareTag ("BlobBall") || (Time.realtimeSinceStartup - creationTime <= 1 && !col.transform.CompareTag ("Creature") && !col.transform.CompareTag ("Player"))) return; // Fix pour le blob attaqué par la boule d'énergie
		
		Transform hit = col.transform;
		if (hit.root == lanceur || hit.root == transform) return;

		// A primed explosive ignores hits until its timer ends.
		if (sExplosif && sExplosif.onTimer) return;

		if (damages > 0) {
			Stats sStats = hit.gameObject.GetComponent<Stats> ();
			if (sStats) MakeAnAttack (sStats, col.contacts[0].point);
		}
		
		// Any non-launcher hit disarms, even with no Stats on the target.
		if (!neverDespawn) WaitAndDisarm ();
	}

	/* Touching an entity with the projectile	-> Attacks the entity */
	public void MakeAnAttack (Stats sStats, Vector3 hitPosition) {
		if (dontKillNPC && sStats.gameObject.tag != "Player") return;

		if (damages > 0) sStats.TakeDamage ((int)(damages * multiplicateurDegats), typeDamages, "", lanceur, damageArmor, armorPenetration, hitPosition);
		else {
			if (armeLanceur) sLanceurStats.Attack (sStats, false, armeLanceur, typeDamages, multiplicateurDegats, hitPosition);
			else sLanceurStats.Attack (sStats, false, null, typeDamages, multiplicateurDegats, hitPosition);
		}
	}

	/// <summary>
	/// Returns true only when an enemy of the launcher's faction was hit, which lets the trigger
	/// path stop there.
	/// </summary>
	public bool GiveDamages (Stats targetStats, int damages, string type, string son, Vector2 damageArmor, Vector2 armorPenetration) {
		if (dontKillNPC && targetStats.gameObject.tag != "Player") return false;

		print (targetStats);
		print (sLanceurStats);

		if (!targetStats.IsAlly (sLanceurStats ? sLanceurStats.faction : faction, hatePlayer)) {
			targetStats.TakeDamage (damages, type, son, lanceur, damageArmor, armorPenetration);
			if (sLanceurStats) sLanceurStats.IncreaseSkill (skillToImprove);
			return true; // Si on peut alors on peut sortir car on a frappé un ennemi, le surplus de la fonction concerne les projos sur zone
		}
		return false;
	}

	public void OnTriggerEnter (Collider col) {
		int layer = col.gameObject.layer;
		// Layers 24 and 15 never trigger anything.
		if (layer == 24 || layer == 15) return; // Ignore raycast

		Transform hit = col.transform;
		Stats sStats = hit.GetComponent<Stats> ();
		Objet scriptObjet = hit.GetComponent<Objet> ();

		if (damages > 0 && lethal) {
			if (sStats) if (GiveDamages (sStats, damages, "", "Magic", damageArmor, armorPenetration)) return;
			// On donne et on essaie de sortir
		} else {
			if (lethal && sLanceurStats) {
				if (hit.root == lanceur || hit.root == transform) return;
				if (sExplosif && sExplosif.onTimer) return;
				// This branch only runs when damages is not above 0 or the projectile is not
				// lethal, so this call is never reached.
				if (damages > 0) MakeAnAttack (sStats, transform.position);
				if (!neverDespawn) WaitAndDisarm ();
				// Le projectile ne gere pas les degats donc on le dit en donnant les degats (= ici aucun degat bien entendu)
			}
		}

		/* Déclenchements supplémentaires */
		if (sStats && !IsInTargets (sStats)) {
			if (targetsStats == null) targetsStats = new UnityScript.Lang.Array();
			targetsStats.push (sStats);
		}

		if (scriptObjet && scriptObjet.getCooked.Length > 0) {
			sAudioPlayer.PlaySound (sAudioPlayer.artisanat[0]);
			scriptObjet.GetCooked();
		}
	}

	public void OnTriggerExit (Collider col) {
		Stats sStats = col.GetComponent<Stats> ();
		if (sStats && IsInTargets(sStats)) targetsStats.Remove (sStats);
	}

	public bool IsInTargets (Stats script) {
		if (targetsStats == null) return false;
		foreach (Stats stats in targetsStats) if (stats == script) return true;
		return false;
	}

	/// <summary>
	/// Makes the projectile harmless, lets it hit its thrower again, and may break it.
	/// </summary>
	public void WaitAndDisarm () {
		lethal = false;

		// Arreter le projectile -> le désactive and think to not attack if falling on the lanceur
		if (myCollider && lanceur) {
			Collider[] colliders;
			colliders = lanceur.root.GetComponentsInChildren<Collider> ();
			foreach (Collider collid in colliders) Physics.IgnoreCollision (myCollider, collid, false);
		}
		// Back to the default layer so the disarmed object collides like scenery.
		gameObject.layer = 0;

		// On peut mettre des choses à tirer comme des armes, donc ça enlève la propriété de lanceur. 
		// Cela fait faire des degats au lanceur alors qu'il fait la bonne arme (vue que le projo à encore les stats du lanceur)
		if (!sExplosif) {
			sLanceurStats = null;
			lanceur = null;
		}

		foreach (Transform child in transform) if (child.GetComponent<Light> ()) { // Extinction lumière pour l'explosion
			child.GetComponent<Light> ().enabled = false;
		}

		// 100 always breaks through the first component found; 0 never breaks.
		if (chanceDestroyOnImpact == 100) {
			if (sExplosif) StartCoroutine (sExplosif.Explode(false));
			else if (GetComponent<Objet> ()) GetComponent<Objet> ().SplitAndDisable(true);
			else if (GetComponent<DestroyInStyle> ()) GetComponent<DestroyInStyle> ().DoDestroy();
		} else if (chanceDestroyOnImpact != 0) {
			// Range(0,100) gives 0..99 and the test uses <=, so a value of 30 breaks on 31 rolls
			// out of 100.
			int chance = Random.Range (0,100);
			if (chance <= chanceDestroyOnImpact) GetComponent<Objet> ().SplitAndDisable (true);
		}
	}
}
