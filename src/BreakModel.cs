/*
 * Makes an object breakable. Hits and hard collisions remove hit points. The last one plays a
 * break sound and drops loot, then either reveals a replacement model or fires a trigger and
 * destroys the object, or scatters its physics children. Start prepares the hidden replacement
 * model and the sound objects ahead of time. Break() and WaitAndBreak both lead into the
 * Break(int) coroutine, where the broken flag stops a second break.
 */
using UnityEngine;
using System.Collections;
using UnityScript.Lang;

[System.Serializable]
public class BreakModel : MonoBehaviour {
private InstantiateItem sInstantiateItem;
private Son sSonDestroy;
private Son sSon;
private Collider cCollider;
 public int hitPoints = 1; 
 [Header("Conditions")]
 public bool attacksBreaks = true; 
 [Tooltip("System name")] 
 public string[] weaponNeeded; 
 public int collisionForce = 4; 
 
[Space(10)]
 public GameObject newMod;
private GameObject instMod;
private bool broken = false;

 public Vector3 modifyEulerAngles; 
 [Tooltip("Appelle un trigger plutot que de créer un nouveau modèle")] 
 public Trigger trigger; 
 
[Header("Audio")]
 public AudioClip soundBreak; 
 public AudioClip soundHit; 
 public GameObject soundGO; 
 public float delayToBreakAftersound = 0;
 
[Header("Divers")]
public bool destroyCollider;
public bool corde = false; 


 
/*======================
	-GAME INIT
======================*/
public void Start () {

if(destroyCollider) cCollider = (Collider) GetComponent(typeof(Collider));

	
sInstantiateItem = (InstantiateItem) GetComponent(typeof(InstantiateItem));

//newMod
if(newMod){
    // The replacement is spawned now and kept inactive, so breaking only has to move and show it;
    // only its direct children receive this object's material.
    instMod = Instantiate(newMod,transform.position,transform.rotation);
    instMod.SetActive(false);
	// Gives the child models of the new model the material of this model
	Material tmp = ((Renderer) GetComponent(typeof(Renderer))).material;
	Transform tr = instMod.transform;
	foreach (Transform child in tr) {
		GameObject childG = child.gameObject;
	((Renderer) childG.GetComponent(typeof(Renderer))).material = tmp;
		}
	}

//Sons
if(soundHit){
	sSon = (Son) GetComponent(typeof(Son));
	sSon.son = soundHit;
    }
    
if(soundBreak){
	// Created up front but not yet playing; Break(int) later sets the break clip on it and starts
	// it.
	sSonDestroy = (Son) Instantiate(soundGO,transform.position,Quaternion.identity).GetComponent(typeof(Son));
    sSonDestroy.rightAway = false;
    sSonDestroy.destroyOnLevelLoad = true;
    }

}

/*======================
	-Les fonctions
======================*/
public IEnumerator WaitAndBreak (float time) {
	yield return new WaitForSeconds(time);
	Break();
	}

//Casse le modèle (s'il PV = 0)
public virtual void Break(){ StartCoroutine(Break(1)); }
/// <summary>
/// Each call removes one hit point, whatever damages holds: with hitPoints 3, the first two calls
/// only play the hit sound (3 to 2, then 2 to 1) and the third breaks the object.
/// </summary>
public virtual IEnumerator Break(int damages){
	
	if(damages <= 0) damages = 1;
	hitPoints -= 1;

if(hitPoints>0){
	//Damages son
	if(sSon) sSon.Play();
	yield break;
	}

// Once hit points reach zero, later calls keep getting past the check above, so this flag makes
// the break sequence run once.
if(broken) yield break;
broken = true;

//Sound
if(soundBreak){
	// Rebuilt here when no sound object exists, so the break sound still plays at this object's
	// position.
	if(!sSonDestroy){
		sSonDestroy = (Son) Instantiate(soundGO,transform.position,Quaternion.identity).GetComponent(typeof(Son));
		sSonDestroy.rightAway=false;
	}
	sSonDestroy.transform.position = transform.position;
	sSonDestroy.son = soundBreak;
	sSonDestroy.rightAway=true;
	sSonDestroy.Start();
	}
	
//Delay
if(delayToBreakAftersound!=0) yield return new WaitForSeconds(delayToBreakAftersound);

//If loot
if(sInstantiateItem) sInstantiateItem.DropLoot();


//Casse et met le nouveau modèle
if(newMod || trigger){

	if(newMod){
		Transform instTr = instMod.transform;
		instTr.position = transform.position;
		instTr.eulerAngles = transform.eulerAngles + modifyEulerAngles;
		instMod.SetActive(true);
	}
	
	if(trigger) trigger.Use(false);
	
    	Destroy(gameObject);
    	
}
//Détruit les branches
else{

	if(trigger) trigger.Use(false);

	// Children are gathered first so the loop below can unparent them without changing the
	// collection it is walking.
	Array arr = new Array();
	foreach (Transform child in transform){
		arr.Add(child);
	}

		
	for(int i=0; i<arr.length;i++) {
		Rigidbody childRb = (Rigidbody) ((Transform) arr[i]).GetComponent(typeof(Rigidbody)); 
	if(childRb) {
		((Transform) arr[i]).parent = null; 
		childRb.isKinematic=false; 
		childRb.AddExplosionForce(200,transform.position,1,3);
	
	}
	}



	//Ajoute des rb et détruit le group si il y a une corde (LADDER)
	if(corde){

	Rigidbody rb = (Rigidbody) gameObject.AddComponent(typeof(Rigidbody));
	Destroy( GetComponent( typeof(Collider)) as Collider );
	
	Ladder sLadder = (Ladder) GetComponent( typeof(Ladder));
	sLadder.OnDestroyed();
	Destroy(sLadder);
	
	gameObject.AddComponent(typeof(BoxCollider));
	transform.parent = null;

	rb.isKinematic=false; 
	rb.AddExplosionForce(500,transform.position,1,3);
	
	// With a rope, the first child still attached is broken too, which sets off that child's own
	// BreakModel in a chain.
	if(transform.childCount>0){
		Transform child = transform.GetChild(0);
		BreakModel breakChild = (BreakModel) child.GetComponent(typeof(BreakModel));
		breakChild.Break();
		
		}
	}

if(destroyCollider) Destroy(cCollider);

   }
}

public void OnCollisionEnter (Collision coli) { 
	// A collisionForce of -1 turns off collision breaking; otherwise an impact with relative speed
	// 5 against the default of 4 breaks the object.
	if(collisionForce == -1) return;
	float relForce = coli.relativeVelocity.magnitude; 
	if (relForce > collisionForce) Break(); 
	} 
}
