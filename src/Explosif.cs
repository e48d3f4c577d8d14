using UnityEngine;
using System.Collections;

[System.Serializable]
public class Explosif : MonoBehaviour {
	//Scripts
	private Son sSon;
	private Projectile sProjectile;
	private ProjectileV2 sProjectileV2;
	
	//Transforms
	private Transform sonTrans;
	
	//Prefabs
	public GameObject explosionPrefab;
	
	//Parametres
	[Range (0, 10)]
	public float forceExplosion = 5;
	private int realForceExplosion;
	public float radius = 2;
	public bool destroyedAfter;
	public float hauteurExplosion;
	public float delay;
	public bool onTimer;
	public bool activateOnlyByTrigger;
	
	//Autres
	private Transform feuTrans;
	private GameObject explosion;
	private Component explosionZelda;
	
	/////////////////////////////////
	
	public void Start () {
		// An explosion already set up means Start must not instantiate a second one.
		if(explosion) //Parce qu'il s'est catapulté, mec.
			return;
	    sonTrans = transform.Find("- Sound");
		sProjectile = GetComponent<Projectile>();
		sProjectileV2 = GetComponent<ProjectileV2>();
		
		if(sonTrans)
			sSon = sonTrans.GetComponent<Son>();
			
		if(explosionPrefab) {
			explosion = Instantiate(explosionPrefab);
			explosion.transform.parent = transform;
			explosion.transform.localPosition = Vector3.zero;
		}
		else
			explosion = transform.Find("Explosion").gameObject;
		// Looked up by name so no compile-time reference to that type is needed; Play is then
		// invoked through reflection.
		explosionZelda = explosion.GetComponent("Explosion");
		
		// Inspector force 0 to 10 is scaled to 0 to 10000 for AddExplosionForce.
		realForceExplosion = (int)(forceExplosion * 1000);
	}
	private bool isIgnited;
	private float timeIgnited;
	
	private bool hasExploded;
	public void Update () {
		if(! hasExploded && isIgnited) {
			// Real time is used, so the fuse keeps burning even when timeScale is zero.
			float timing = Time.realtimeSinceStartup - timeIgnited;
			// This is a fallback for the coroutine, whose WaitForSeconds stops while paused; 0.15
			// matches the random upper bound used there.
			if(timing > delay + 0.15f) //0.15 est le delai de l'explosion
				ExplodeDirectly(null);
		}
	}
	
	//Deux type d'explosions, celle avec isIgnited qui permet d'activer l'explosion avec un timer avec sa propre animation
	//Celle plus bas est activée par un script externe, généralement lorsqu'on se fait toucher, pour faire une explosion qui a son propre timer mais qui n'a pas d'animation spécifique
	public void ExplodeDirectly (Explosif byAnotherExplosif) {
		if(hasExploded)
			return;
		// Set first so chain reactions reaching back to this bomb return immediately.
		hasExploded = true;
		
		if(explosion) {
			// Unparented so the effect survives if this object is shrunk or destroyed.
			explosion.transform.parent = null;
			//If it's not a Zelda explosion
			if(! explosionZelda) {
				Vector3 explosionPos = explosion.transform.position;
				explosionPos.y += hauteurExplosion;
				explosion.transform.position = explosionPos;
				explosion.transform.localEulerAngles = new Vector3(-90, 0, 0);
			}
			else {
				Vector3 explosionPos = explosion.transform.position;
				explosionPos.y -= 0.5f;
				explosion.transform.position = explosionPos;
				explosion.transform.localEulerAngles = new Vector3(0, 0, 0);
			}
			explosion.SetActive(true);
			if(explosionZelda)
				explosionZelda.GetType().GetMethod("Play", System.Type.EmptyTypes).Invoke(explosionZelda, null);
		}
		
		if(feuTrans)
			feuTrans.gameObject.SetActive(false);
		
		if(sonTrans) {
			// Detached so the sound keeps playing after the bomb is gone.
			sonTrans.parent = null;
			sSon.Play();
		}
		
		
		Vector3 centerPos = transform.position;
		Collider[] colliders = Physics.OverlapSphere(centerPos, radius);
		foreach(Collider col in colliders) {
			Transform trans = col.transform;
			
			if(trans != transform) {
				//On enleve de la vie à ce qui l'a touché en se basant sur quel type de projectile le déclenche
				//On met la source d'attaque à elle-même puisqu'elle peut tuer un parent (vaut mieux connaître le danger en le sentant qu'en détruisant des boites, dans ma tête)
				Stats stats = trans.GetComponent<Stats>();
				if(stats) {
					if(sProjectileV2) 
						sProjectileV2.MakeAnAttack(stats, trans.position);
					else if(sProjectile) 
						sProjectile.MakeAnAttack(stats, trans.position);
				}
				
				
				//Détruit des choses qui peuvent être détruites
				BreakModel breakScript = trans.GetComponent<BreakModel>();
				if(breakScript && breakScript.attacksBreaks)
					StartCoroutine(breakScript.Break(5));

				
				//S'il y a un rigidbody et que ce n'est pas une créature
				Rigidbody rg = col.GetComponent<Rigidbody>();
				// Creatures are neither pushed nor ignited here, only damaged through Stats.
				if(rg != null && col.gameObject.tag != "Creature") {
					//On prend le script bombe
					Explosif script = trans.GetComponent<Explosif>();
					// The bomb that triggered this one is skipped so two bombs do not re-ignite
					// each other.
					if(script && script != byAnotherExplosif) {
						//On change sont lanceur pour être sûr de ne pas se toucher nous mm
						//et en même temps pour pas que l'objet touché ne se détruise quand on le touche
						Projectile pScript = trans.root.GetComponent<Projectile>();
						if(pScript) {
							if(sProjectile && sProjectile.lanceur)
								pScript.GetLanceur(sProjectile.lanceur);
							else 
								print(name + " probleme de projectile");
						}
						else 
							print(trans.name + " n'a pas de projectile");
						
						// A chained bomb ignites only if its root Projectile has a thrower;
						// Explode also ignores it when it is trigger-only.
						if(pScript && pScript.lanceur)						
							StartCoroutine(script.Explode(false)); //On la fait exploser (Sauf si son lanceur est null, protege le frère qui a juste touche la bombe sans elle-mm un lanceur
					}

					
					//Et on rajoute de la force à tout ce bordel
					rg.AddExplosionForce(realForceExplosion, centerPos, radius, 2.0f);
				}
			}
		}
		
		if(destroyedAfter)
			GetComponent<DestroyInStyle>().Shrink();
	}

	public IEnumerator Explode(bool byTrigger) {
		// Ignition happens once; trigger-only bombs ignore every non-trigger call.
		if(isIgnited == true || (byTrigger == false && activateOnlyByTrigger == true))
			yield break;
			
		isIgnited = true;
		timeIgnited = Time.realtimeSinceStartup;
	
		feuTrans = transform.Find("FeuMeche");
		if(feuTrans)
			feuTrans.gameObject.SetActive(true);
		
		//On attend et après on fais tout péter
		yield return new WaitForSeconds(Random.Range(delay, 0.15f + delay));
		ExplodeDirectly(null);
	}
	
	public void OnDrawGizmosSelected() {
		Gizmos.color = new Color(1, 0, 0, 0.35f);
		Vector3 dPos = transform.position;
		dPos.y += hauteurExplosion;
		Gizmos.DrawSphere(dPos, radius);
	}
}
