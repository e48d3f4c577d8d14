/*
 * One MonoBehaviour runs three spells, picked by id: 0 is mana crystals that circle a target and
 * turn hostile projectiles back, 1 is a force field that reflects projectiles and then shatters,
 * and 2 is a blood totem that settles on the ground and drains nearby creatures to heal its
 * caster. Start gathers the caster, Stats and AudioPlayer from the Projectile or from
 * targetToFollow, and Update keeps the object on its target and scans for projectiles around the
 * crystals. Crystal adds or spends crystals and ArrangeCrystals lays them out. The force field
 * shatters through DestroyForceField, and the totem's collision starts a repeating BloodTotemTick
 * that ends the totem after six ticks.
 */
using UnityEngine;
using System.Collections;
using UnityScript.Lang;

[System.Serializable]
public class Spells : MonoBehaviour
{
	
	Transform player;
	AudioPlayer sAudioPlayer;
	/// <summary>
	/// Set in Start when the target is tagged Player; it decides which IsAlly arguments are used
	/// and whether inventory icons are updated.
	/// </summary>
	bool onPlayer;
	/// <summary>
	/// Comes from the caster through Projectile, but Start overrides it with targetToFollow's Stats
	/// when a target exists.
	/// </summary>
	Stats sStats;
	Projectile sProjectile;
	
	public int id = 0;
	
	//Spell variables
	public Texture2D spellIcon;
	
	//Force field variables
	int skillLevel = 0;
	
	//Mana crystals variables
	Array elements; 
	/// <summary>
	/// Only index 0 is ever instantiated, as one crystal.
	/// </summary>
	public GameObject[] elemToInst;
	public Array elemUsed;
	/// <summary>
	/// When true, Start parents this object to targetToFollow.
	/// </summary>
	public bool childOf = false;
	public Transform targetToFollow;
	/// <summary>
	/// A zero vector means no offset; otherwise Start uses it as the local position and Update adds
	/// it to the target's position.
	/// </summary>
	public Vector3 position;
	
	//Blood totem variables
	bool toBeDestroyed = false;
	/// <summary>
	/// Counts BloodTotemTick calls; the first tick runs at 1 s and then every 3 s, so the sixth, at
	/// about 16 s, destroys the totem.
	/// </summary>
	int tickCounter = 0;
	/// <summary>
	/// The caster, taken from the Projectile; it is skipped in triggers and credited as the damage
	/// source.
	/// </summary>
	Transform lanceur;
	
	//Blood Ward Variables
	[HideInInspector]
	public Objet arme;
	
	//Status Variables
	bool canBeDestroyed = true;
	
	
	/// <summary>
	/// Runs as a coroutine; Crystal also calls it again when sAudioPlayer is still unset, so
	/// references exist before crystals are added.
	/// </summary>
	public IEnumerator Start ()
	{
		//Basic variables
		sProjectile = GetComponent<Projectile>();
		// A Projectile is expected to carry its caster, since its Stats are read right away.
		if(sProjectile)
		{
			lanceur = sProjectile.lanceur;
			sStats = lanceur.GetComponent<Stats>();
		}
		
		if(targetToFollow && targetToFollow.CompareTag("Player"))
			onPlayer = true;
		
		if(targetToFollow)
			sStats = targetToFollow.GetComponent<Stats>();
		
		// Both the following and the child modes take their sounds from the target rather than
		// from this object.
		if(targetToFollow || childOf)
			sAudioPlayer = targetToFollow.GetComponent<AudioPlayer>();
		else
			sAudioPlayer = GetComponent<AudioPlayer>();
		
		if(targetToFollow && childOf)
			print("You probably don't want to do that");
		if(childOf)
			transform.parent = targetToFollow;
			
		if(position != Vector3.zero)
			transform.localPosition = position;
		
		
		//specific for forcefield
		if(id == 1)
		{
			// Arcane below 1 is raised to 1; the value is also the fixed damage of reflected
			// projectiles.
			skillLevel = sStats.arcane.total;
			if(skillLevel <= 0)
				skillLevel = 1;
			sProjectile.skillToImprove = SkillEnum.Arcane;
			//Can't be destroyed for the first seconds (at most 5)
			canBeDestroyed = false;
			// For example, arcane 9 gives 3 s, while arcane 20 gives 6.67 s, which is capped to 5
			// s.
			float destroyIn = skillLevel/3f;
			if(destroyIn > 5) destroyIn = 5;
			yield return new WaitForSeconds(destroyIn);
			
			// After the delay the field shatters at once, without the extra second used after a
			// reflection.
			StartCoroutine(DestroyForceField(true));
		}
		
	}
	
	public void Update ()
	{
		//if targeted, follow
		if(targetToFollow)
		{
			// Copies the target's position every frame, then adds the optional offset.
			transform.localPosition = targetToFollow.position;
			//if we have a position specified
			if(position != Vector3.zero)
				transform.localPosition += position;
		}
		
		//Mana crystals
		if(id == 0)
		{
			// Looks for projectiles within one unit of the crystals' centre.
			Collider[] cols = Physics.OverlapSphere(transform.position, 1);
			for(var i = 0; i < cols.Length; i++)
			{
				Projectile sProj = cols[i].gameObject.GetComponent<Projectile>();
				if(sProj && sProj.lethal && sProj.canBeSentBack)
				{
					bool comp;
					// For the player no hate flag is passed; an NPC target supplies its own
					// hatePlayer flag.
					if(onPlayer) comp = sStats.IsAlly(sProj.faction, false);
					else comp = sStats.IsAlly(sProj.faction, targetToFollow.GetComponent<NPC>().hatePlayer);
					
					// Against a hostile projectile, the newest crystal is detached and sent after
					// it with GoTo, the projectile is slowed to a quarter, its Projectile
					// component is removed, and Crystal(false) spends the crystal.
					if(!comp)
					{
						//send the projectile again !
						((Transform)elements[elements.length - 1]).parent = null;
						((Transform)elements[elements.length - 1]).GetComponent<GoTo>().target = cols[i].transform;
						Rigidbody rb = cols[i].gameObject.GetComponent<Rigidbody>();
						rb.velocity = rb.velocity/4;
						Destroy(sProj);
						Crystal(false);
					}
				}
			}
		}
	}
	
	public void OnLevelWasLoaded (int lvl)
	{
		// Removes the persistent object when that scene loads after the game has ended.
		if(Application.loadedLevelName == "Sorcerer_Plage" && StaticVariables.gameEnded)
			Destroy(this.gameObject);
	}
	
	public bool Crystal (bool adding)
	{
		// The object survives scene loads, because DontDestroyOnLoad is applied on every call.
		gameObject.hideFlags = HideFlags.DontUnloadUnusedAsset;
		DontDestroyOnLoad(this.gameObject);
		
		if(!sAudioPlayer)
			StartCoroutine(Start());

		if(elements == null)
			elements = new Array();
		
		// Integer division: arcane 7 gives 3, so 6 crystals; arcane 10 or more gives the cap of 5,
		// so 8 crystals, the most ArrangeCrystals places.
		var percentSkillLev = sStats.arcane.total/2;//marks each 2 level
		if(percentSkillLev > 5)	percentSkillLev = 5;//mark until 5
		var addingCrystal = 3 + percentSkillLev;
		
		string[] txt = {"Protection crystals", "Cristaux de protection"};
		
		//If we are adding a crystal, instantiate
		if(adding) if(elements.length < addingCrystal)
		{
			var elem = Instantiate(elemToInst[0]).transform;
			elem.parent = transform;
			elements.push(elem);
			sAudioPlayer.PlaySound("Magic0");
			if(onPlayer)
				targetToFollow.GetComponent<Inventory>().ManageAmmoSpellIcons("Spell" + id, spellIcon, elements.length + " / " + addingCrystal, txt, "Add");
			ArrangeCrystals();
		}
		else return false;
		else
		{
			// Spending a crystal always grants Arcane skill; only the list entry is dropped here,
			// because Update already detached that Transform and sent it off.
			sStats.IncreaseSkill(SkillEnum.Arcane);
			//Mark to be destroyed, so the last crystal go back to its owner
			if(elements.length > 1)
			{
				elements.RemoveAt(elements.length-1);
				if(onPlayer)
					targetToFollow.GetComponent<Inventory>().ManageAmmoSpellIcons("Spell" + id, spellIcon, elements.length + " / " + addingCrystal, txt, "Add");
			}
			else
			{//If it's the last crystal, destroy this thing
				// Spending the last crystal removes the icon and destroys the whole spell object.
				if(onPlayer)
					targetToFollow.GetComponent<Inventory>().ManageAmmoSpellIcons("Spell" + id, spellIcon, "0 / " + addingCrystal, "Remove");
				Destroy(this.gameObject);
			}
		}
		
		// Reached after every spend and after every add that succeeded.
		return true;
	}
	
	public void ArrangeCrystals ()
	{
		// Only the slots that change at each count are set; lower slots keep their earlier places,
		// since crystals are added one at a time, so with 5, slots 1 to 3 stay where count 4 put
		// them.
		var count = elements.length;
		((Transform)elements[0]).localPosition = new Vector3(0, 0, 0.69f);
		if(count == 2 || count == 4)
			((Transform)elements[1]).localPosition = new Vector3(0, 0, -0.69f);
		if(count == 3)
		{
			((Transform)elements[1]).localPosition = new Vector3(-0.578f, 0, -0.332f);
			((Transform)elements[2]).localPosition = new Vector3(0.578f, 0, -0.332f);
		}
		else if(count == 4)
		{
			((Transform)elements[2]).localPosition = new Vector3(-0.69f, 0, 0);
			((Transform)elements[3]).localPosition = new Vector3(0.69f, 0, 0);
		}
		// Counts 5 to 8 form a second ring at height 0.1; with 3 crystals, slots sit about 120
		// degrees apart, at (0,0,0.69) and (±0.578,0,-0.332).
		if(count == 5)
		{
			((Transform)elements[4]).localPosition = new Vector3(0, 0.1f, 0);
		}
		if(count == 6 || count == 8)
		{
			((Transform)elements[4]).localPosition = new Vector3(-0.3f, 0.1f, 0);
			((Transform)elements[5]).localPosition = new Vector3(0.3f, 0.1f, 0);
		}
		else if(count == 7)
		{
			((Transform)elements[4]).localPosition = new Vector3(0, 0.1f, 0.321f);
			((Transform)elements[5]).localPosition = new Vector3(0.3f, 0.1f, -0.177f);
			((Transform)elements[6]).localPosition = new Vector3(-0.3f, 0.1f, -0.177f);
		}
		if(count == 8)
		{
			((Transform)elements[6]).localPosition = new Vector3(0, 0.1f, 0.3f);
			((Transform)elements[7]).localPosition = new Vector3(0, 0.1f, -0.3f);
		}
	}
	
	public void ElemToUse (GameObject elem, string action)
	{
		//Inits
		if(elemUsed == null)
			elemUsed = new Array();
		else
		{//Verify if this elem already exists
			// Prunes destroyed entries, and the given element when removing; "Add" and "Remove"
			// are accepted in either capitalisation, and any other action only prunes.
			for(var i = 0; i < elemUsed.length; i++)
				if(!((GameObject)elemUsed[i]) || ((action == "Remove" || action == "remove") && elem == (GameObject)elemUsed[i]))
					elemUsed.RemoveAt(i);
		}

		//as we are adding, update
		if(action == "Add" || action == "add")
			elemUsed.push(elem);
	}
	
	public void OnTriggerEnter (Collider col)
	{
		Transform hit = col.transform;
		//Can't impact my owner
		if(lanceur == col.transform.root)
			return;
		
		Projectile sProj = col.GetComponent<Projectile>();
		//Force field, manage projectiles coming
		if(id == 1 && sProj && sProj.canBeSentBack)
		{
			Rigidbody rb = hit.GetComponent<Rigidbody>();
			//If no rigidbody, the projectile is probably already stopped or destroyed
			if(!rb)
				return;
			//Reset force of the arrow
			rb.velocity = Vector3.zero;
			// Aims half a unit above the shooter's origin, at body height.
			var targetPos = sProj.lanceur.position;
			targetPos.y += 0.5f;
			hit.LookAt(targetPos);
			//Reset collisions
			if(sProj.lanceur.GetComponent<Collider>())
				Physics.IgnoreCollision(hit.GetComponent<Collider>(), sProj.lanceur.GetComponent<Collider>(), false);
			// Sent back at speed 10 without gravity, with this caster's faction and fixed damage,
			// and it cannot be reflected again.
			rb.velocity = hit.forward * 10;
			rb.useGravity = false;
			sProj.faction = sStats.faction;
			sProj.lanceur = lanceur;
			sProj.sLanceur = lanceur.GetComponent<Stats>();
			sProj.canBeSentBack = false;
			sProj.fixedDamages = skillLevel;
			
			//increase skill
			sStats.IncreaseSkill(SkillEnum.Arcane);
			
			// The first reflection starts a shatter one second later.
			StartCoroutine(DestroyForceField(false));
		}
	}
	
	public void OnCollisionEnter (Collision coli)
	{
		//If blood ward
		if(id == 2)
		{
			// Each caster keeps only one blood totem; any earlier ones from the same caster are
			// dismantled.
			var otherWards = GameObject.FindGameObjectsWithTag("BloodTotem");
			//Destroy others BT
			for(var i = 0; i < otherWards.Length; i++)
				if(otherWards[i] != this.gameObject && otherWards[i].GetComponent<Projectile>().lanceur == sProjectile.lanceur)
					otherWards[i].GetComponent<Spells>().DestroyBloodTotem();
			
			RaycastHit hit;
			Vector3 goDir;
			Vector3 vDir = Vector3.down * 0.8f;
			goDir = transform.position;
			// Layers 15, 8 and 2 are excluded by the inverted mask, and the ray reaches 3 units
			// below the totem.
			var layerMask = 1 << 15 | 1 << 8 | 1 << 2;
			
			if(Physics.Raycast(goDir, vDir, out hit, 3, ~layerMask))
			{ 
				// The totem is placed 0.4 above the ground hit, or 0.4 above its own position if
				// nothing was found.
				if(hit.transform != transform)
					goDir = hit.point + new Vector3(0, 0.4f, 0);
				else
					goDir.y += 0.4f;
			}
			else
				goDir.y += 0.4f;

			// Stands the totem upright and removes its physics, so RandomPosRot holds it at the
			// chosen spot.
			transform.localEulerAngles = new Vector3(-90, 0, 0);
			Destroy(GetComponent<Rigidbody>());
			Destroy(GetComponent<Collider>());
			GetComponent<RandomPosRot>().SetStartingPos(goDir);
			GetComponent<RandomPosRot>().enabled = true;
			// First tick after 1 s, then one every 3 s.
			InvokeRepeating("BloodTotemTick", 1, 3);
			return;
		}
	}
	
	public void BloodTotemTick ()
	{	
		var creatures = StaticVariables.GetCreatures();
		var soundPlayed = false;
		RaycastHit ray;
		int layerMask = -66116373;
		for(var i = 0; i < creatures.length; i++)
		{
			Transform creature = (Transform)creatures[i];
			//If they are close enough
			if(Vector3.Distance(creature.position, transform.position) < 4)
			{
				//If they can be seen
				if(!Physics.Linecast(transform.position, creature.position + new Vector3(0, 0.5f, 0), out ray, layerMask))
				{
					Stats dude = creature.GetComponent<Stats>();
					//If not dead
					if(dude.vie.cur > 0)
					{
						//If they aren't detected, meaning it's not a mount neither a player, OR
						//if they are detected, they are not my ally
						//if passive, hurt them anyway
						NPC nPC = creature.GetComponent<NPC>();
						// Hits creatures with an enabled NPC, or with no NPC at all, that are not
						// allied to the projectile's faction; passive creatures are hit in every
						// case.
						if((nPC && nPC.enabled || !nPC) && !dude.IsAlly(sProjectile.faction, sProjectile.hatePlayer)
							|| dude.faction == Faction.Passive)
						{
							// With arcane 6, a tick shows 18 blood cubes, heals the caster by 3
							// over time and deals 6 damage.
							StartCoroutine(GetBloodFrom(dude, sStats.arcane.total));
							var heal = sStats.arcane.total/2;
							if(heal < 1) heal = 1;
							sStats.OverTimeHealing(heal, true);
							soundPlayed = true;
							dude.TakeDamage(sStats.arcane.total, "NoBlood", "noSound", lanceur, Vector2.zero, new Vector2(99, 99), creature.position + new Vector3(0, 0.5f, 0));
						}
					}
				}
			}
		}

		// Skill rises at most once per tick, and only if some creature was drained.
		if(soundPlayed)
			sStats.IncreaseSkill(SkillEnum.Arcane);
		
		tickCounter ++;
		if(tickCounter == 6)
			DestroyBloodTotem();
	}
	
	public void DestroyBloodTotem ()
	{
		CancelInvoke("BloodTotemTick");
		// Stops the ticks first, so a totem being destroyed does not keep draining.
		StartCoroutine(GetComponent<DestroyInStyle>().WaitAndDestroy(2));
	}
	
	public IEnumerator GetBloodFrom(Stats monster, int quantity)
	{
		// Cubes go to the totem one at a time, 0.05 to 0.1 s apart; arcane 4 sends 12 cubes over
		// roughly 0.6 to 1.2 s.
		for(var i=0; i < quantity*3; i++)
		{
			GameObject cubeGo = monster.CreateBloodCubeWithoutPooling().gameObject;
			monster.TreatbloodCube(cubeGo.transform, cubeGo.transform.position);
			//Destroy the rigidBody
			Destroy(cubeGo.GetComponent<Rigidbody>());
			//Add goTo script
			GoTo sGoTo = cubeGo.gameObject.AddComponent<GoTo>();
			sGoTo.autoDestroy = true;
			sGoTo.destroyIfNoTarget = true;
			sGoTo.targetPos.y = 0.5f;
			sGoTo.vitesse = 0.05f;
			sGoTo.target = this.transform;
			
			yield return new WaitForSeconds(Random.Range(0.05f, 0.1f));
		}
	}
	
	public IEnumerator DestroyForceField (bool immediate)
	{
		// The one-second wait applies only after a reflection.
		if(!immediate)
			yield return new WaitForSeconds(1);
		
		Destroy(GetComponent<Rigidbody>());
		Destroy(transform.GetComponent<Collider>());
		
		//Get all pic parts
		Array parts = new Array();
		
		// The children are collected first because the loop below unparents them, which would
		// change the hierarchy during the iteration.
		foreach(Transform childTr in transform.Find("Modele"))
			parts.push(childTr);

		for(var i=0; i < parts.length; i++)
		{
			GameObject child = ((Transform)parts[i]).gameObject;
			child.layer = 11; //SpellPart
			Rigidbody rb = child.AddComponent<Rigidbody>();
			// The integer Range excludes 100, and the same value is used on every axis, so each
			// part is pushed along the (1,1,1) diagonal.
			var randValue = Random.Range(-100, 100);
			rb.AddForce(new Vector3(randValue, randValue, randValue));
			
			Destroy(child.GetComponent<RandomPosRot>());
			((Transform)parts[i]).parent = null;
			child.AddComponent<BoxCollider>();
			//Make them disappear
			StartCoroutine(WaitAndShrink(child.GetComponent<DestroyInStyle>()));
		}
		
		// The parts were unparented, so they outlive this object and shrink on their own after 2
		// to 3 s.
		Destroy(this.gameObject, 5);
	}
	
	public IEnumerator WaitAndShrink (DestroyInStyle dis)
	{
		yield return new WaitForSeconds(Random.Range(2.01f, 3.02f));
		dis.Shrink();
	}
	
	public void OnGameExit()
	{
		//Just to be sure
		Destroy(this.gameObject);
	}
}
