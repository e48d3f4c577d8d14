/*
 * Spawns copies of prefabs at a chosen point when its public methods are called: one random entry
 * with its count, every entry of a list with an optional delay, one chosen entry, or chance-based
 * loot drops. Every spawn goes through Inst, which places and names the copy. Inst can launch the
 * copy with a rigidbody force while it briefly ignores collisions with the spawner and the player,
 * and can pass shooter data on to projectiles. It then either hands the copy to the player's
 * inventory or starts ManageCollisions. The used and ready flags gate repeated calls.
 */
using UnityEngine;

[System.Serializable]
public partial class InstantiateItem : MonoBehaviour {
	/// <summary>
	/// Held as object and cast to Object before the test, so Unity's destroyed-object check
	/// applies; Inst fills it lazily, and only when pickedUpByPlayer is set.
	/// </summary>
	object Inventaire;
	GameObject player;
	Projectile sProjOrigine;
	[UnityEngine.Header ("Conditions")]
	public string nameAppend;
	public bool uniqueShortName;
	public bool workOneTime;
	/// <summary>
	/// Set once a DoThemAll, DoThemAllAndDestroy or DropLoot call goes through while workOneTime is
	/// on; later calls then return at once.
	/// </summary>
	bool used;
	/// <summary>
	/// Cleared while CreateAll or CreateAllNoWait runs, so a second call during CreateAll's waits
	/// is dropped rather than queued.
	/// </summary>
	public bool ready=true;
	[UnityEngine.Header ("Objets instanciés")]
	public GameObject[] itemToInstRand;
	[UnityEngine.Tooltip("Si l'objet 0 est selectionné, il popera quantityOfEach fois")]
	public int[] quantityOfEach;
	public GameObject[] itemToInstAll;
	public GameObject[] itemToInstChoice;
	[UnityEngine.Header ("Launch")]
	public bool launchItems;
	public bool applyRandomDirection;
	public Transform from;
	public float waitTime;
	[UnityEngine.Header ("Pick Up")]
	public bool pickedUpByPlayer;
	[UnityEngine.Tooltip("Différent de pickedUp car ici on ne ramasse que si on est proche de l'objet")]
	public bool autoPickUp;
	[UnityEngine.Header ("Force, direction, time...")]
	public Vector2 addForceUpFront=new Vector2(200,50);
	public Vector3 newRotation;
	public float addYPos;
	public bool randomDirection;
	[UnityEngine.Tooltip("Disable if issue")]
	public bool ignoreCollision=true;
	public float timeBeforeCollisionEnable=1.0f;

	[UnityEngine.Header ("Misc.")]
	public bool copyProjectileInfos;
	public Stats setProjectilesFromStat;
	public NPC setProjectilesFromNPC;

	[System.Serializable]
	class Loot{
		public GameObject item;
		public int chance=100;
		public Vector2 quantity;
		public bool autoPickUp;
	}

	public void Awake(){ // check if there is an issue!
		// Editor-only warning for objects that spawn nothing, skipped for creatures, the player
		// and objects with a Scraper or Shop component.
		if(Application.isEditor)
			if(!gameObject.CompareTag("Creature") && !gameObject.CompareTag("Player"))
				if(itemToInstRand.Length == 0 && itemToInstAll.Length == 0 && itemToInstChoice.Length == 0 && loots.Length == 0 && !this.GetComponent(typeof(Scraper)) && !this.GetComponent(typeof(Shop)))
					print(name+" n'instancie rien du tout malgré son script InstantiateItems.js !");
	}

	public System.Collections.IEnumerator Start () {
		// Forced on whatever the inspector says, so Inst uses the else naming branch only for
		// copies without an Objet component.
		uniqueShortName = true;
		if (!from) // si from n'a pas défini de pov, alors prend le pov de l'objet lui même
			from = this.transform;
		if(copyProjectileInfos)
			sProjOrigine = (Projectile)this.GetComponent(typeof(Projectile));
		// The player is looked up after a short delay; Inst repeats the lookup itself if it is
		// still unset.
		yield return new WaitForSeconds (0.2f);
		player=GameObject.FindGameObjectWithTag("Player");
	}

	public void DoThemAll(){
		if(workOneTime && used)
			return;
		// used is set right after the CreateAll coroutine starts, not when it finishes.
		CreateRand();
		StartCoroutine(CreateAll(false));
		if(workOneTime)
			used=true;
	}

	public void DropLoot () {
		if(workOneTime && used)
			return;
		if(workOneTime)
			used=true;
		for(int l=0; l<loots.Length; l++){
			// The integer overload excludes the upper bound, so the draw runs from 0 to 100 and a
			// chance of 0 never drops.
			if(Random.Range(0,101) < loots[l].chance){
				// The float overload is used, then truncated: quantity (1,3) draws from 1 to 4,
				// and the cast turns almost all of those values into 1, 2 or 3.
				int quantity = (int)Random.Range(loots[l].quantity.x, loots[l].quantity.y+1); // +1 car sinon le dernier caractère ne fonctionne jamais...
				for(int q=0; q<quantity; q++){
					GameObject go = Inst(loots[l].item);
					if(loots[l].autoPickUp)
						((Objet)go.GetComponent("Objet")).autoPickUp = true;
				}
			}
		}
	}

	public void DoThemAllAndDestroy(){
		if(workOneTime && used)
			return;
		CreateRand();
		StartCoroutine(CreateAll(true));
		if(workOneTime)
			used=true;
	}

	public void CreateRand(){
		if(itemToInstRand.Length < 1)
			return;
		// A count array that is too short is replaced entirely by ones: three items with counts
		// [5,2] become [1,1,1].
		if(quantityOfEach.Length < itemToInstRand.Length){
			quantityOfEach=new int[itemToInstRand.Length];
			for(int i=0; i<quantityOfEach.Length; i++){
				quantityOfEach[i]=1;
			}
		}
		int rand=Random.Range(0,itemToInstRand.Length);
		// An empty slot picked at random spawns nothing; no second draw is made.
		if(itemToInstRand[rand]){
			for(int i=0; i<quantityOfEach[rand]; i++){
				Inst(itemToInstRand[rand]);
			}
		}
	}

	public void CreateAllNoWait(bool destroy){
		if(!ready)
			return;
		ready=false;
		for(int i=0; i<itemToInstAll.Length; i++){
			Inst(itemToInstAll[i]);
		}
		// Destruction comes after every item has spawned, and DestroyInStyle is used when present
		// so its own destruction sequence runs.
		if(destroy){
			if(GetComponent("DestroyInStyle"))
				((DestroyInStyle)GetComponent("DestroyInStyle")).DoDestroy();
			else
				Destroy(gameObject);
		}
		ready=true;
	}

	public System.Collections.IEnumerator CreateAll(bool destroy){
		if(!ready)
			yield break;
		ready=false;
		for(int i=0; i<itemToInstAll.Length; i++){
			if(waitTime > 0)
				yield return new WaitForSeconds(waitTime);
			Inst(itemToInstAll[i]);
		}
		if(destroy){
			if(GetComponent("DestroyInStyle"))
				((DestroyInStyle)GetComponent("DestroyInStyle")).DoDestroy();
			else
				Destroy(gameObject);
		}
		ready=true;
	}

	[ContextMenu ("Choice 0")]
	public void CreateChoice0(){
		CreateChoice(0);
	}

	public GameObject CreateChoice(int num){
		return Inst(itemToInstChoice[num]);
	}

	public GameObject Inst(GameObject go){
		if(!player)
			player=GameObject.FindGameObjectWithTag("Player");
		if(pickedUpByPlayer)
			if(!(Object)Inventaire)
				Inventaire=GameObject.FindGameObjectWithTag("Player").GetComponent("Inventory");
		// Position comes from from, rotation from this object.
		GameObject inst = Instantiate (go, from.position, this.transform.rotation);
		Objet objInst = (Objet)inst.GetComponent("Objet");
		Vector3 position = inst.transform.position;
		position.y = position.y+addYPos;
		inst.transform.position = position;

		if(uniqueShortName && objInst){ // don't use the same object than the one who instantiate item (multiply for each)
			// The counter suffix keeps names distinct between copies of the same prefab.
			inst.name = objInst.nameSystem+nameAppend+"_I_"+StaticVariables.GetCompteurInstances();
		}else{
			inst.name = inst.name.Replace("(Clone)", ""); // remove (Clone) in name
			inst.name = inst.name + "_" + name+nameAppend+"_I_"+StaticVariables.GetCompteurInstances();
		}
		if(launchItems){ // juste physics ne marche pas mais t'as qu'à ajouter rb et collider à l'object...
			// physics collision :
			Collider[] others = GetComponentsInChildren<Collider>(); // Pour gérer les objcs avec colliders multiples...
			// Every enabled collider under the spawner is ignored against the copy's collider
			// whatever ignoreCollision says; ManageCollisions restores these pairs later.
			for(int o = 0; o<others.Length; o++){
				if(others[o].enabled)
					Physics.IgnoreCollision( others[o], (Collider)inst.GetComponent(typeof(Collider)) );
			}
			if(GetComponent(typeof(Collider)) && ignoreCollision){
				Physics.IgnoreCollision( (Collider)GetComponent(typeof(Collider)), (Collider)inst.GetComponent(typeof(Collider)) );
			}
			if(ignoreCollision)
				Physics.IgnoreCollision( (Collider)player.GetComponent(typeof(Collider)), (Collider)inst.GetComponent(typeof(Collider)) );
			inst.transform.eulerAngles=inst.transform.eulerAngles + newRotation;
			// The force is in the copy's local axes: x is a random side push, y takes
			// addForceUpFront.x, and z takes addForceUpFront.y unless randomDirection replaces it
			// with another random push.
			if(randomDirection)
				((Rigidbody)inst.GetComponent(typeof(Rigidbody))).AddRelativeForce (new Vector3 (Random.Range (-30, 30), addForceUpFront.x, Random.Range (-30, 30)));
			else
				((Rigidbody)inst.GetComponent(typeof(Rigidbody))).AddRelativeForce (new Vector3 (Random.Range (-30, 30), addForceUpFront.x, addForceUpFront.y));
			if(applyRandomDirection)
				inst.transform.eulerAngles = new Vector3(Random.Range(0,360), Random.Range(0,360), Random.Range(0,360));
			// Init projectiles :
			Projectile projInst = (Projectile)inst.GetComponent(typeof(Projectile));
			// sProjOrigine is set in Start only when copyProjectileInfos is on; ProjectileV2
			// receives the shooter through GetLanceur, plain Projectile through its fields.
			if(copyProjectileInfos){
				ProjectileV2 projV2Inst = (ProjectileV2)inst.GetComponent(typeof(ProjectileV2));
				if(projV2Inst){
					projV2Inst.GetLanceur(sProjOrigine.lanceur);
					projV2Inst.faction=sProjOrigine.faction;
					projV2Inst.dontKillNPC=sProjOrigine.dontKillNPC;
					projV2Inst.skillToImprove=sProjOrigine.skillToImprove;
					projV2Inst.hatePlayer=sProjOrigine.hatePlayer;
					projV2Inst.armeLanceur=sProjOrigine.armeLanceur;
				}else{
					projInst.sLanceur=sProjOrigine.sLanceur;
					projInst.lanceur=sProjOrigine.lanceur;
					projInst.faction=sProjOrigine.faction;
					projInst.dontKillNPC=sProjOrigine.dontKillNPC;
					projInst.skillToImprove=sProjOrigine.skillToImprove;
					projInst.hatePlayer=sProjOrigine.hatePlayer;
					projInst.armeLanceur=sProjOrigine.armeLanceur;
				}
			}else if(setProjectilesFromStat){
				projInst.sLanceur=setProjectilesFromStat;
				if(setProjectilesFromNPC){
					projInst.lanceur=setProjectilesFromNPC.transform;
					projInst.faction=setProjectilesFromNPC.faction;
					projInst.hatePlayer=setProjectilesFromNPC.hatePlayer;
				}
			}
		}
		Collider instCol = (Collider)inst.GetComponent(typeof(Collider));
		// A copy handed to the inventory skips ManageCollisions and the autoPickUp setting.
		if(pickedUpByPlayer){
			((Inventory)Inventaire).PickItem(inst.transform, objInst); // Pour qu'on puisse faire objet instanciateur pickup un objet inst (Y avoir du bruitage faiblement avancé...)
		}else{
			StartCoroutine(ManageCollisions(instCol,inst));
			if(autoPickUp)
				objInst.autoPickUp = autoPickUp;
		}
		return inst;
	}

	public
	System.Collections.IEnumerator ManageCollisions(Collider instCol, GameObject inst){
		Component[] others = GetComponentsInChildren(typeof(Collider)); // Pour gérer les objcs avec colliders multiples...
		// Colliders are gathered before the wait, so children added during it are not restored.
		yield return new WaitForSeconds (timeBeforeCollisionEnable);
		for(int o = 0; o<others.Length; o++){
			// The copy may be destroyed or disabled during the wait, which is why each pair is
			// checked before collisions are turned back on.
			if(instCol && instCol.enabled && ((Collider)others[o]).enabled)
				Physics.IgnoreCollision((Collider)others[o], instCol, false);
		}
		if(GetComponent(typeof(Collider)) && inst)
			Physics.IgnoreCollision((Collider)GetComponent(typeof(Collider)), (Collider)inst.GetComponent(typeof(Collider)), false);
		if(inst)
			Physics.IgnoreCollision((Collider)player.GetComponent(typeof(Collider)), (Collider)inst.GetComponent(typeof(Collider)), false);
	}
}
