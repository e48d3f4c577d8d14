/*
 * Drives a creature's AI on one Unity object, switching it between NavMeshAgent pathing and
 * Rigidbody physics. Start gathers sibling components and schedules SightCone once per second.
 * SightCone scans other creatures, sorts them through IsAlly (which fills the aggro table), and
 * makes melee attacks. Update keeps the current aggro target valid, re-chooses paths through
 * ChosePath and SetDestination, and runs the two-step ranged attack. Jumps, dodges and knockbacks
 * call LeaveNavMesh and reset the "CanBeGrounded" timer. IsGrounded and BackToNavMesh then give
 * control back to the agent after landing. All cooldowns are named entries on the shared Timer
 * component, so a name reset in one method changes checks in another.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using Array = UnityScript.Lang.Array;

[Serializable]
public class NPC : MonoBehaviour
{
	private Transform cubeDebug;
	private AudioPlayer sAudioPlayer;
	private GameObject player;
	private Transform playerTr;
	private bool isEditor;
	private Rigidbody rigidB;
	/// <summary>
	/// Holds every named cooldown used here ("Path", "Fear", "AttackCD", "AggroOutOfSight",
	/// "CanBeGrounded", "ReadyToShoot", "MouvementBloqueParDamages", "HasLeaped"). Reset restarts a
	/// name, and Cooldown or AutomaticCooldown test the time since then.
	/// </summary>
	private Timer Timers;
	private Stats sStats;
	private Inventory Inventaire;
	private NavMeshAgent ia;
	private AnimatorManager animatorManager;
	/// <summary>
	/// Anchor for wandering and for the return leash in ChosePath. SetPosStart can move it, while
	/// posStartReal keeps the spawn position.
	/// </summary>
	private Vector3 posStart;
	[HideInInspector()]
	public Vector3 posStartReal;
	private float startSpeed;
	[Header("=== Deplacements ===")]
	[HideInInspector()]
	public bool stunned;
	/// <summary>
	/// Zero makes ChosePath and BackToNavMesh return at once, so the creature neither paths nor
	/// re-enters the navmesh. A positive value pulls it back to posStart once it is farther than
	/// this, and it also sizes the random wander box.
	/// </summary>
	public float eloignementMaxPosDepart = 7f;
	public bool modeDistance;
	public Vector3[] positionSaved;
	[Header("== ~ Cac")]
	public float distanceMinFromEnemy = 1f;
	[Header("== ~ Archer/Mage")]
	public Vector2 distanceFromEnemy = new Vector2(0, 0);
	public bool isStopedByDamages;
	[Range(0, 99), Tooltip("Vie restante (en %) à partir de laquelle le monstre s'enfuira")]
	public int startFleeingOnLifePercent;
	[Range(0, 99), Tooltip("Degats (en %) que le monstre peut encaisser en un seul coup sans fuir")]
	public int seuilDegatsPourcentAvantFuite;
	public float fearDuration = 5f;
	[Header("=== Aggro/Follow ===")]
	public Transform aggro;
	[HideInInspector()]
	public Stats targetOfCurrentAttackStats;
	/// <summary>
	/// Zero or less means aggro is never dropped for being out of sight.
	/// </summary>
	public int loseAggroAfterSecondsOutOfSight = 8;
	public NPC[] shareAggroWith;
	public AudioClip[] aggroSounds;
	public AudioClip[] attackSounds;
	private Stats aggroStats;
	public Transform follow;
	public Transform fleeing;
	public bool fleeFromFights;
	public Transform goTo;
	/// <summary>
	/// Seconds between wander moves. ChosePath rerolls it to an integer from 3 to 9 after each
	/// wander step.
	/// </summary>
	public int nextMoveCD = 5;
	private bool isGrounded;
	/// <summary>
	/// False for 0.3 s after StoppedByDamages, which blocks all movement logic in Update.
	/// </summary>
	private bool canMoveDamage = true;
	/// <summary>
	/// Length of the current fear in seconds. A value of -1 makes Fear ignore every call.
	/// </summary>
	private float fearCD;
	[Header("=== Faction ===")]
	public Faction faction;
	public bool hatePlayer;
	public bool dontAttack;
	/// <summary>
	/// Every transform this creature is hostile to. aggro is the one currently targeted, and
	/// IsInAggroTable does a linear search here to keep entries unique.
	/// </summary>
	private Array aggroTable;
	[Header("Divers param.")]
	public bool notHumanoid;
	public float porteeVision = 10f;
	/// <summary>
	/// Compared with the angle from the forward vector, so it is a half-angle: 90 gives a 180
	/// degree field of view.
	/// </summary>
	public int angleVision = 90;
	public Trigger replaceAttackWithTrigger;
	/// <summary>
	/// SightCone melee reach is this plus 0.6, so the default 0.7 hits out to 1.3.
	/// </summary>
	public float porteeAttaque = 0.7f;
	public float cooldownAttaque = 1.5f;
	public bool canOpenDoors;
	public float jumpForce = 1f;
	public int percentChanceRespawn = 33;
	[HideInInspector()]
	public bool armeDistance;
	private bool readyToShoot;
	private bool ligneDeVue;
	public bool needingAttention;
	[Header("Siege")]
	public Siege sitOn;
	[HideInInspector()]
	public int seated = -1;
	[HideInInspector()]
	public Siege seatedOn;
	[Space(5)]
	public bool debug;
	public void Awake()
	{
		this.isEditor = Application.isEditor;
		// Added in Awake so the AnimatorManager exists before Start, Sit or NeedAttention use it.
		this.animatorManager = (AnimatorManager)this.gameObject.AddComponent(typeof(AnimatorManager));
	}

	public IEnumerator Start()
	{
		if (this.debug)
		{
			print(this.transform.name + " (NPC.js) set in debug mode");
		}
		this.rigidB = (Rigidbody)this.GetComponent(typeof(Rigidbody));
		this.sAudioPlayer = (AudioPlayer)this.GetComponent(typeof(AudioPlayer));
		this.Timers = (Timer)this.GetComponent(typeof(Timer));
		this.sStats = (Stats)this.GetComponent(typeof(Stats));
		this.Inventaire = (Inventory)this.GetComponent(typeof(Inventory));
		this.ia = (NavMeshAgent)this.GetComponent(typeof(NavMeshAgent));
		// When the root has no agent, one on a child named "NavMesh" is used instead. Only a root
		// agent gets the settings below.
		if (!(bool)this.ia)
		{
			Transform navTrans;
			navTrans = this.transform.Find("NavMesh");
			if ((bool)navTrans)
			{
				this.ia = (NavMeshAgent)navTrans.GetComponent(typeof(NavMeshAgent));
			}
		}
		else
		{
			// Off-mesh links are crossed by hand: ChosePath detects drop-down links and jumps with
			// physics.
			this.ia.autoTraverseOffMeshLink = false;
			this.startSpeed = this.ia.speed;
			this.ia.stoppingDistance = this.distanceMinFromEnemy;
		}
		this.posStart = this.transform.position;
		this.posStartReal = this.posStart;
		// First scan after 2 s, then one per second; SightCone cancels itself once life reaches 0.
		this.InvokeRepeating("SightCone", 2, 1);
		// NeedAttention and Sit run only after this short wait, by which time other components'
		// Start methods have run.
		yield return new WaitForSeconds(0.1f);
		if (this.needingAttention)
		{
			this.NeedAttention(true);
		}
		if ((bool)this.sitOn)
		{
			this.Sit(this.sitOn, true);
		}
	}

	public void Update()
	{
		// Dead creatures skip all per-frame logic.
		if (this.sStats.vie.cur <= 0)
		{
			return;
		}
		// Editor-only shortcut: F4 kills any living Monster or HumanBad creature.
		if (this.isEditor && Input.GetKeyDown(KeyCode.F4) && this.sStats.vie.cur > 0)
		{
			if (this.faction == Faction.Monster || this.faction == Faction.HumanBad)
			{
				StartCoroutine(this.sStats.Death());
			}
		}
		// A stun only stops the walk animation and lets the frame continue. A paused game
		// (timeScale 0) ends the frame here.
		if (Time.timeScale == 0 || this.stunned)
		{
			this.animatorManager.SetBool("isWalking", false);
			if (Time.timeScale == 0)
			{
				return;
			}
		}
		// While airborne and not seated, a vertical speed under 0.001 counts as landed, so
		// grounding is attempted.
		if ((bool)this.rigidB && !this.isGrounded && this.seated == -1)
		{
			if (!(Mathf.Abs(this.rigidB.velocity.y) >= 0.001f))
			{
				this.BackToNavMesh();
			}
		}
		if (this.seated != -1)
		{
			Vector3 angles;
			angles = this.transform.eulerAngles;
			angles.y = this.seated;
			this.transform.eulerAngles = angles;
		}
		else
		{
			// A cheap single-ray ground test runs every frame. The full five-ray test runs only
			// when the agent is off and the body has fully stopped.
			this.IsGrounded(false);
			if ((bool)this.ia && !this.ia.enabled && this.rigidB.velocity == Vector3.zero)
			{
				this.IsGrounded(true);
			}
			if (this.aggroTable == null)
			{
				this.aggroTable = new Array();
			}
			if ((bool)this.ia && this.canMoveDamage && !this.stunned)
			{
				float dist;
				if (this.ia.velocity.x != 0 || this.ia.velocity.z != 0)
				{
					this.animatorManager.SetBool("isWalking", true);
				}
				else
				{
					this.animatorManager.SetBool("isWalking", false);
				}
				if ((bool)this.aggro)
				{
					// Caches the target's Stats and fetches them again whenever aggro points to a
					// different transform.
					if (!(bool)this.aggroStats || this.aggroStats.transform != this.aggro)
					{
						this.aggroStats = (Stats)this.aggro.GetComponent(typeof(Stats));
					}
					// A dead or inactive target is dropped and the rest of this frame is skipped.
					if (this.aggroStats.vie.cur <= 0 || !this.aggro.gameObject.activeInHierarchy)
					{
						this.RemoveFromAggro(this.aggro);
						return;
					}
					dist = Vector3.Distance(this.transform.position, this.aggro.position);
					if (!(dist >= 1.5f))
					{
						this.transform.LookAt(new Vector3(this.aggro.position.x, this.transform.position.y, this.aggro.position.z));
					}
					// Pressing the "Use item" input while the target is within 1.5 gives this
					// creature a chance to dodge (see TryToDodge).
					if (cInput.GetKeyDown("Use item") && !(dist >= 1.5f))
					{
						this.TryToDodge();
					}
					// Aggro is lost only when the target is both out of sight long enough and
					// farther than 5 away; LigneDeVue resets that timer while the target is in view.
					if (this.loseAggroAfterSecondsOutOfSight > 0 && this.Timers.AutomaticCooldown("AggroOutOfSight", this.loseAggroAfterSecondsOutOfSight) && !(Vector3.Distance(this.transform.position, this.aggro.position) <= 5))
					{
						this.RemoveFromAggro(this.aggro);
						return;
					}
				}
				// Once fearCD seconds have passed since Fear started, fleeing is cleared.
				if ((bool)this.fleeing && this.Timers.Cooldown("Fear", this.fearCD))
				{
					this.Fear(null, 0);
				}
				// Paths are re-chosen every frame while fleeing or aggroed, and otherwise every
				// nextMoveCD seconds.
				if ((bool)this.fleeing || (bool)this.aggro || this.Timers.Cooldown("Path", this.nextMoveCD))
				{
					this.ChosePath();
					this.Timers.Reset("Path");
				}
				// Ranged attack in two steps. After AttackCD, LigneDeVue checks sight. If the line
				// is clear, the bow is drawn and "ReadyToShoot" restarts. 1.5 s later UseItem(0)
				// fires, and the creature keeps facing the target in between.
				if ((bool)this.aggro && this.armeDistance && !(bool)this.fleeing && (bool)this.Inventaire)
				{
					if (this.readyToShoot)
					{
						Vector3 aimPos;
						aimPos = this.aggro.position;
						aimPos.y = this.transform.position.y;
						this.transform.LookAt(aimPos);
					}
					if (this.readyToShoot && this.Timers.Cooldown("ReadyToShoot", 1.5f))
					{
						this.readyToShoot = false;
						this.Inventaire.UseItem(0);
					}
					else if (!this.readyToShoot && this.Timers.AutomaticCooldown("AttackCD", this.cooldownAttaque))
					{
						this.LigneDeVue();
						if (this.ligneDeVue && !this.readyToShoot)
						{
							this.sAudioPlayer.PlaySound("DrawBow");
							this.readyToShoot = true;
							this.Timers.Reset("ReadyToShoot");
						}
					}
				}
			}
			else if ((bool)this.ia && !this.canMoveDamage)
			{
				// Ends the 0.3 s freeze started by StoppedByDamages.
				if (this.Timers.Cooldown("MouvementBloqueParDamages", 0.3f))
				{
					this.canMoveDamage = true;
				}
			}
			if (this.needingAttention)
			{
				// The player is found by tag once and cached. If there is none yet, the rest of
				// the frame is skipped.
				if (!(bool)this.playerTr)
				{
					this.player = GameObject.FindGameObjectWithTag("Player");
					if ((bool)this.player)
					{
						this.playerTr = this.player.transform;
					}
					else
					{
						return;
					}
				}
				Vector3 lookPos;
				lookPos = this.playerTr.position;
				lookPos.y = this.transform.position.y;
				this.transform.LookAt(lookPos);
			}
		}
	}

	public void Sit(Siege siege, bool state)
	{
		if ((bool)this.ia)
		{
			// The agent is turned off while seated and back on when standing.
			this.ia.enabled = !state;
		}
		this.animatorManager.SetBool("isWalking", false);
		siege.Sit(this.transform, this.transform.position, state);
	}

	public void SetPosStart(Vector3 newPos, float distanceWandering)
	{
		this.posStart = newPos;
		// Passing -1 keeps the current wander distance.
		if (distanceWandering != -1)
		{
			this.eloignementMaxPosDepart = distanceWandering;
		}
	}

	public void NeedAttention(bool state)
	{
		this.needingAttention = state;
		this.animatorManager.SwitchToMain(state);
		this.animatorManager.SetBool("NeedAttention", state);
		// When attention starts, the dialog jumps to posDialogueWhenNeedingAttention, unless that
		// value is -1.
		if (state && (bool)(NPCDialog)this.GetComponent(typeof(NPCDialog)) && ((NPCDialog)this.GetComponent(typeof(NPCDialog))).posDialogueWhenNeedingAttention != -1)
		{
			((NPCDialog)this.GetComponent(typeof(NPCDialog))).blocDisplayed = ((NPCDialog)this.GetComponent(typeof(NPCDialog))).posDialogueWhenNeedingAttention;
		}
	}

	public void SightCone()
	{
		if (this.sStats.vie.cur <= 0)
		{
			this.CancelInvoke("SightCone");
		}
		else
		{
			// dontAttack skips the whole scan, so such a creature never gains aggro from sight.
			if (this.dontAttack)
			{
				return;
			}
			Array creatures;
			creatures = StaticVariables.GetCreatures();
			Array creaturesOKvie;
			creaturesOKvie = new Array();
			// Builds the candidate list from the shared creature registry, leaving out this
			// creature itself.
			for (int index = 0; index < creatures.length; index++)
			{
				if ((Transform)creatures[index] != this.transform)
				{
					creaturesOKvie.push(creatures[index]);
				}
			}
			Vector3 oldTr;
			oldTr = this.transform.forward;
			// Holds the first hostile found within melee reach. Only that one is attacked this
			// tick.
			Stats notAlly = null;
			for (int index = 0; index < creaturesOKvie.length; index++)
			{
				Transform creature = (Transform)creaturesOKvie[index];
				if ((bool)creature)
				{
					Vector3 toCreature;
					toCreature = creature.position - this.transform.position;
					float angleVuePerso;
					angleVuePerso = Vector3.Angle(toCreature, oldTr);
					RaycastHit hit;
					hit = default(RaycastHit);
					int layerMask;
					layerMask = -39189;
					// Vision test: closer than porteeVision, inside the half-angle, and with no
					// blocker on a fixed layer mask along a line starting 0.4 above the feet.
					// IsAlly puts any hostile it sees into the aggro table.
					if (!(Vector3.Distance(creature.position, this.transform.position) >= this.porteeVision) && !(angleVuePerso >= this.angleVision))
					{
						if (!Physics.Linecast(new Vector3(this.transform.position.x, this.transform.position.y + 0.4f, this.transform.position.z), creature.position, out hit, layerMask))
						{
							if (creature.CompareTag("Player") && ((Stats)creature.GetComponent(typeof(Stats))).vie.cur > 0)
							{
								this.IsAlly(Faction.Player, creature);
							}
							else if (creature.CompareTag("Creature"))
							{
								// Creatures already in the table are skipped, so each one is
								// classified only once.
								if (!this.IsInAggroTable(creature) && (bool)(NPC)creature.GetComponent(typeof(NPC)))
								{
									this.IsAlly(((NPC)creature.GetComponent(typeof(NPC))).faction, creature);
								}
							}
						}
					}
					// The melee test is separate from vision. It uses porteeAttaque + 0.6 and a 50
					// degree half-angle, and ranged creatures skip it. Both line ends are raised
					// 0.4.
					if (!(bool)notAlly && !this.armeDistance && !(Vector3.Distance(creature.position, this.transform.position) > this.porteeAttaque + 0.6f) && !(angleVuePerso >= 50))
					{
						Vector3 lineStart;
						lineStart = this.transform.position + new Vector3(0, 0.4f, 0);
						Vector3 lineEnd;
						lineEnd = creature.position + new Vector3(0, 0.4f, 0);
						if (!Physics.Linecast(lineStart, lineEnd, out hit, layerMask))
						{
							if (creature.CompareTag("Player"))
							{
								if (!this.IsAlly(Faction.Player, creature))
								{
									notAlly = (Stats)creature.GetComponent(typeof(Stats));
								}
							}
							else if (creature.CompareTag("Creature") && (bool)(NPC)creature.GetComponent(typeof(NPC)))
							{
								if (!this.IsAlly(((NPC)creature.GetComponent(typeof(NPC))).faction, creature))
								{
									notAlly = (Stats)creature.GetComponent(typeof(Stats));
								}
							}
						}
					}
				}
			}
			if ((bool)notAlly)
			{
				// A creature with inventory items uses item 0 once per target, while
				// targetOfCurrentAttackStats is empty. Otherwise it attacks directly whenever
				// AttackCD allows.
				if ((bool)this.Inventaire && this.Inventaire.inventaire.Length > 0)
				{
					if (!(bool)this.targetOfCurrentAttackStats)
					{
						this.targetOfCurrentAttackStats = notAlly;
						this.Inventaire.UseItem(0);
					}
				}
				else if (this.Timers.AutomaticCooldown("AttackCD", this.cooldownAttaque))
				{
					if (this.attackSounds.Length > 0)
					{
						this.sAudioPlayer.PlaySound(this.attackSounds, -1);
					}
					if ((bool)this.Inventaire && this.Inventaire.inventaire.Length > 0)
					{
						this.sStats.Attack(notAlly, true, this.Inventaire.inventaire[this.Inventaire.caseSelected].objet, string.Empty);
					}
					else if ((bool)this.replaceAttackWithTrigger)
					{
						this.replaceAttackWithTrigger.Use(false);
					}
					else
					{
						this.sStats.Attack(notAlly, true, null, string.Empty);
					}
				}
			}
			return;
		}
	}

	public void Sight(Vector3 direction, bool attack, float distance, int numRay)
	{
		// (-1,-1,-1) marks that each ray's start should be computed from this creature's position.
		this.Sight(new Vector3(-1, -1, -1), direction, attack, distance, numRay);
	}

	public void Sight(Vector3 posStart, Vector3 direction, bool attack, float distance, int numRay)
	{
		if (Time.timeScale == 0)
		{
			return;
		}
		RaycastHit sRay;
		sRay = default(RaycastHit);
		int layerMask;
		layerMask = 4;
		layerMask = ~layerMask;
		// With an automatic start, each ray index gets its own height. Example: three rays start
		// 0.2, 0.5 and 0.8 above the pivot, and a single ray starts at the pivot.
		bool autoPosStart = posStart == new Vector3(-1, -1, -1);
		for (int rayIndex = 0; rayIndex < numRay; rayIndex++)
		{
			bool bad;
			NPC bNPC;
			float distanceDoor;
			Trigger bDoor;
			if (autoPosStart)
			{
				posStart = new Vector3(this.transform.position.x, this.transform.position.y + 0.2f + (0.3f * rayIndex), this.transform.position.z);
				if (numRay == 1)
				{
					posStart.y -= 0.2f;
				}
			}
			// Rays are cast only while there is an aggro target. Stopping on a hit requires a
			// distance and a mask that leaves out one fixed layer.
			if ((bool)this.aggro && Physics.Raycast(posStart, direction, out sRay, distance, layerMask))
			{
				// bad holds an IsAlly result, so true means "do not attack". Walls and other
				// untagged hits keep true.
				bad = true;
				if (sRay.transform.root.CompareTag("Player") && (((Stats)sRay.transform.root.GetComponent(typeof(Stats)))).vie.cur > 0)
				{
					bad = this.IsAlly(Faction.Player, sRay.transform);
				}
				else if (sRay.transform.CompareTag("Creature"))
				{
					bNPC = (NPC)sRay.transform.GetComponent(typeof(NPC));
					if (bNPC.enabled)
					{
						// A creature already in the aggro table is attacked without asking IsAlly
						// again.
						if (!this.IsInAggroTable(sRay.transform))
						{
							bad = this.IsAlly(bNPC.faction, sRay.transform);
						}
						else
						{
							bad = false;
						}
					}
				}
				else if (this.canOpenDoors && (bool)this.aggro && sRay.transform.CompareTag("Door") && this.ia.velocity == Vector3.zero)
				{
					// A door hit closer than 0.9 is opened while the agent stands still. Any door
					// hit ends the ray loop.
					distanceDoor = Vector3.Distance(this.transform.position, sRay.transform.position);
					if (!(distanceDoor >= 0.9f))
					{
						bDoor = (Trigger)sRay.transform.GetComponent(typeof(Trigger));
						if ((bool)bDoor)
						{
							bDoor.Use(true);
						}
					}
					break;
				}
				if (!bad)
				{
					if (attack && !this.armeDistance)
					{
						// Item users start one UseItem(0) per target and stop casting rays either
						// way.
						if ((bool)this.Inventaire && this.Inventaire.inventaire.Length > 0)
						{
							if (!this.targetOfCurrentAttackStats)
							{
								this.targetOfCurrentAttackStats = (Stats)sRay.transform.root.GetComponent(typeof(Stats));
								this.Inventaire.UseItem(0);
							}
							break;
						}
						// Direct attacks wait on the same "AttackCD" cooldown that SightCone uses,
						// and stop the loop once they fire.
						if (this.Timers.AutomaticCooldown("AttackCD", this.cooldownAttaque))
						{
							if (this.attackSounds.Length > 0)
							{
								this.sAudioPlayer.PlaySound(this.attackSounds, -1);
							}
							if ((bool)this.Inventaire && this.Inventaire.inventaire.Length > 0)
							{
								this.sStats.Attack((Stats)sRay.transform.root.GetComponent(typeof(Stats)), true, this.Inventaire.inventaire[this.Inventaire.caseSelected].objet, string.Empty);
							}
							else if ((bool)this.replaceAttackWithTrigger)
							{
								this.replaceAttackWithTrigger.Use(false);
							}
							else
							{
								this.sStats.Attack((Stats)sRay.transform.root.GetComponent(typeof(Stats)), true, null, string.Empty);
							}
							break;
						}
					}
				}
			}
		}
	}

	public void Jump()
	{
		// The agent is paused and the body made non-kinematic. The force is applied only if the
		// single-ray ground test finds ground.
		this.ia.isStopped = true;
		this.rigidB.isKinematic = false;
		this.IsGrounded(false);
		if (this.isGrounded)
		{
			this.rigidB.AddForce(new Vector3(500, 500, 500) - this.rigidB.velocity, ForceMode.VelocityChange);
		}
		this.UnGround();
		this.ia.isStopped = false;
	}

	public void UnGround()
	{
		this.isGrounded = false;
	}

	public void IsGrounded(bool complete)
	{
		bool wasGrounded;
		wasGrounded = this.isGrounded;
		// The result starts false, and any ray that counts as ground sets it back to true.
		this.UnGround();
		RaycastHit checkGround;
		checkGround = default(RaycastHit);
		Vector3 down;
		down = Vector3.down;
		int groundMask;
		groundMask = -2645765;
		Vector3[] offsets;
		// The centre ray always runs. The four corner rays, 0.2 out in each diagonal, are added
		// only for a complete test. Each ray starts 0.1 up and goes 0.4 down.
		offsets = new Vector3[] {new Vector3(0, 0.1f, 0), new Vector3(0.2f, 0.1f, 0.2f), new Vector3(0.2f, 0.1f, -0.2f), new Vector3(-0.2f, 0.1f, 0.2f), new Vector3(-0.2f, 0.1f, -0.2f)};
		int facteurTest = offsets.Length;
		if (!complete)
		{
			facteurTest = 1;
		}
		for (int i = 0; i < facteurTest; i++)
		{
			Debug.DrawRay(this.transform.position + offsets[i], down, Color.yellow, 0.3f);
			Physics.Linecast(this.transform.position + offsets[i], this.transform.position + offsets[i] + new Vector3(0, -0.4f, 0), out checkGround, groundMask, QueryTriggerInteraction.Ignore);
			// A miss only counts as airborne while rising at 0.01 or more. Falling or resting with
			// no hit still counts as grounded.
			if (!(bool)checkGround.transform)
			{
				if (this.rigidB.velocity.y >= 0.01f)
				{
					continue;
				}
			}
			this.isGrounded = true;
			// Only the change from airborne to grounded hands control back to the navmesh.
			if (!wasGrounded)
			{
				this.BackToNavMesh();
			}
			break;
		}
	}

	public void BackToNavMesh()
	{
		if (this.eloignementMaxPosDepart == 0)
		{
			return;
		}
		// Within 0.3 s of a jump or knockback resetting "CanBeGrounded", grounding is cancelled so
		// the body is not snapped back mid-launch. After that the body becomes kinematic, gravity
		// goes off and the agent comes back on.
		if (!this.Timers.AutomaticCooldown("CanBeGrounded", 0.3f))
		{
			this.UnGround();
		}
		else
		{
			if ((bool)this.rigidB)
			{
				this.rigidB.isKinematic = true;
			}
			if ((bool)this.ia)
			{
				this.ia.enabled = true;
			}
			if ((bool)this.rigidB)
			{
				this.rigidB.useGravity = false;
			}
		}
	}

	public void OnGUI()
	{
		if (!this.debug || !this.isEditor)
		{
			return;
		}
		GUI.Label(new Rect(15, 50, 150, 50), "Grounded: " + this.isGrounded);
		GUI.Label(new Rect(15, 100, 150, 50), "ia enabled: " + this.ia.enabled);
	}

	public void Fear(Transform target, float duration)
	{
		// A fearCD of -1 locks out both starting and ending fear.
		if (this.fearCD == -1)
		{
			return;
		}
		if ((bool)target)
		{
			// Update compares the restarted "Fear" timer against this duration to end the fear.
			this.fearCD = duration;
			this.Timers.Reset("Fear");
			this.fleeing = target;
		}
		else
		{
			this.fleeing = null;
		}
	}

	public void DamageReceived(Transform lanceur, float damageAmountPercent, float lifeLeftPercent, string type)
	{
		// Poison damage neither stops movement nor causes fleeing.
		if (type == "Poison")
		{
			return;
		}
		this.StoppedByDamages();
		// Either test can start fleeing from the attacker. Example: with startFleeingOnLifePercent
		// 20, any non-poison hit that leaves 15% life causes fleeing.
		if (damageAmountPercent >= this.seuilDegatsPourcentAvantFuite && this.seuilDegatsPourcentAvantFuite > 0 || lifeLeftPercent < this.startFleeingOnLifePercent && this.startFleeingOnLifePercent > 0)
		{
			this.Fear(lanceur, this.fearDuration);
		}
	}

	public void StoppedByDamages()
	{
		// Only creatures flagged isStopedByDamages and owning an agent are halted. The path is
		// cleared and Update lifts the halt after 0.3 s.
		if (!this.ia || !this.isStopedByDamages)
		{
			return;
		}
		this.canMoveDamage = false;
		if (this.ia.isOnNavMesh)
		{
			this.ia.ResetPath();
		}
		this.Timers.Reset("MouvementBloqueParDamages");
	}

	public void LigneDeVue()
	{
		RaycastHit info;
		info = default(RaycastHit);
		int layerMask;
		layerMask = 35076;
		layerMask = ~layerMask;
		Vector3 pos;
		pos = this.transform.position;
		// A clear line from 0.4 above the feet stops the agent in place and restarts the
		// out-of-sight timer that Update uses to drop aggro. A blocked line paths toward the
		// target instead.
		if (!Physics.Linecast(new Vector3(pos.x, pos.y + 0.4f, pos.z), this.aggro.position, out info, layerMask))
		{
			if (this.ia.enabled)
			{
				this.ia.ResetPath();
			}
			this.ligneDeVue = true;
			this.Timers.Reset("AggroOutOfSight");
		}
		else
		{
			this.SetDestination(this.aggro.position);
			this.ligneDeVue = false;
		}
	}

	public void ChosePath()
	{
		// Static creatures (radius 0) and creatures needing attention never choose paths.
		if (this.eloignementMaxPosDepart == 0 || this.needingAttention)
		{
			return;
		}
		float dist;
		dist = default(float);
		if ((bool)this.fleeing)
		{
			this.MoveAwayFrom(this.fleeing, 10);
		}
		else
		{
			Vector2 eloignement;
			if ((bool)this.aggro)
			{
				dist = Vector3.Distance(this.transform.position, this.aggro.position);
				// Ranged spacing. Example with distanceFromEnemy (3, 8): at 10 the creature
				// approaches, at 2 it backs off 10 units, and at 5 the agent stops.
				if (this.modeDistance)
				{
					if (!(dist <= this.distanceFromEnemy.y))
					{
						this.SetDestination(this.aggro.position);
					}
					else
					{
						if (!(dist >= this.distanceFromEnemy.x))
						{
							this.MoveAwayFrom(this.aggro, 10);
							return;
						}
						if (this.ia.isOnNavMesh)
						{
							this.ia.isStopped = true;
						}
					}
				}
				else if (!(this.distanceMinFromEnemy <= 0) && dist > this.distanceMinFromEnemy || !(this.distanceMinFromEnemy > 0))
				{
					this.SetDestination(this.aggro.position);
				}
				else if (!(dist >= this.distanceMinFromEnemy))
				{
					this.MoveAwayFrom(this.aggro, 10);
					return;
				}
			}
			else if ((bool)this.follow)
			{
				this.SetDestination(this.follow.position);
			}
			else if (!(this.eloignementMaxPosDepart <= 0) && !(Vector3.Distance(this.posStart, this.transform.position) <= this.eloignementMaxPosDepart))
			{
				this.SetDestination(this.posStart);
			}
			else
			{
				eloignement = default(Vector2);
				// Wander offsets on x and z: radius above 3 uses -3..4, otherwise
				// -radius..radius+1. Example: radius 2 gives -2..3 on each axis.
				if (!(this.eloignementMaxPosDepart <= 3))
				{
					eloignement = new Vector2(-3, 4);
				}
				else
				{
					eloignement = new Vector2(-this.eloignementMaxPosDepart, this.eloignementMaxPosDepart + 1);
				}
				this.SetDestination(new Vector3(this.transform.position.x + UnityEngine.Random.Range(eloignement.x, eloignement.y), this.transform.position.y, this.transform.position.z + UnityEngine.Random.Range(eloignement.x, eloignement.y)));
				// Integer Random.Range excludes its upper bound, so the next wander comes after 3
				// to 9 seconds.
				this.nextMoveCD = UnityEngine.Random.Range(3, 10);
			}
			// While the agent is not moving, the creature turns in place toward follow if set,
			// otherwise toward aggro. The turn rate scales with the agent's angularSpeed times
			// 0.01.
			if (!this.fleeing && ((bool)this.aggro || (bool)this.follow))
			{
				Transform trCible;
				trCible = this.aggro;
				if ((bool)this.follow)
				{
					trCible = this.follow;
				}
				if (this.ia.velocity == Vector3.zero)
				{
					Vector3 targetPos;
					targetPos = new Vector3(trCible.position.x, this.transform.position.y, trCible.position.z);
					Quaternion newRot;
					newRot = Quaternion.LookRotation(targetPos - this.transform.position);
					Quaternion smoothRot;
					smoothRot = Quaternion.Slerp(this.transform.rotation, newRot, Time.deltaTime * (this.ia.angularSpeed * 0.01f));
					if (this.transform.rotation != smoothRot)
					{
						this.transform.rotation = smoothRot;
						if (Time.timeScale != 0)
						{
							this.animatorManager.SetBool("isWalking", true);
						}
						else
						{
							this.animatorManager.SetBool("isWalking", false);
						}
					}
					else if (!(this.transform.position.y >= trCible.position.y) && !(Vector3.Distance(this.transform.position, trCible.position) <= this.distanceMinFromEnemy + 1))
					{
						if (this.aggro && !this.modeDistance || !this.aggro)
						{
							this.JumpForward(3f, 1.5f, false);
						}
					}
				}
			}
			if (this.ia.isOnOffMeshLink)
			{
				// Position updates pause on a link. A drop-down to a lower point is crossed with a
				// small physics jump, and position updates then resume.
				this.ia.updatePosition = false;
				OffMeshLinkType linkType;
				linkType = this.ia.currentOffMeshLinkData.linkType;
				if (!(this.ia.nextPosition.y >= this.transform.position.y) && linkType == OffMeshLinkType.LinkTypeDropDown)
				{
					this.JumpForward(0.5f, 2, false);
					this.ia.updatePosition = true;
				}
			}
		}
	}

	public void SetBack(float upForce, float backForce)
	{
		// Seated creatures ignore knockback.
		if (this.seated != -1)
		{
			return;
		}
		this.LeaveNavMesh();
		// Forces are scaled by 100. Example: SetBack(2, 3) pushes 200 up and 300 backward. The
		// "CanBeGrounded" reset keeps BackToNavMesh from re-grabbing the body for 0.3 s.
		this.rigidB.AddRelativeForce(Vector3.up * (upForce * 100));
		this.rigidB.AddRelativeForce(Vector3.forward * (-backForce * 100));
		this.UnGround();
		this.Timers.Reset("CanBeGrounded");
	}

	public bool TryToDodge()
	{
		int chance;
		chance = this.sStats.esquive.total;
		bool dodged;
		// The roll is an integer from 0 to 100 inclusive. Example: esquive 25 succeeds on 26 of
		// 101 outcomes, and 0 never dodges.
		if (!this.stunned && chance != 0 && UnityEngine.Random.Range(0, 101) <= chance)
		{
			this.Esquive();
			dodged = true;
		}
		else
		{
			dodged = false;
		}
		return dodged;
	}

	public void Esquive()
	{
		int dir;
		// Picks left or right with equal odds for the sideways push.
		dir = UnityEngine.Random.Range(0, 2);
		if (dir == 0)
		{
			dir = -1;
		}
		this.LeaveNavMesh();
		this.rigidB.AddRelativeForce(Vector3.up * 50);
		this.rigidB.AddRelativeForce(Vector3.left * (300 * dir));
		this.UnGround();
		this.Timers.Reset("CanBeGrounded");
	}

	public void JumpForward(float upForce, float frontForce, bool forceAction)
	{
		if (!forceAction)
		{
			// Unless forced, a jump needs ground and a non-zero jumpForce.
			if (!this.isGrounded || this.jumpForce == 0)
			{
				return;
			}
		}
		this.LeaveNavMesh();
		// Scaled by jumpForce / 10. Example: jumpForce 1 with JumpForward(3, 1.5) gives 30 up and
		// 45 forward.
		this.rigidB.AddRelativeForce(Vector3.up * (upForce * 100) * (this.jumpForce / 10));
		this.rigidB.AddRelativeForce(Vector3.forward * (frontForce * 300) * (this.jumpForce / 10));
		this.UnGround();
		this.Timers.Reset("CanBeGrounded");
	}

	public void LeapForward()
	{
		// At most one leap per 2 s. SetDestination calls it when no navmesh point lies near an
		// unreachable target.
		if (this.jumpForce <= 0 || !this.Timers.Cooldown("HasLeaped", 2))
		{
			return;
		}
		this.LeaveNavMesh();
		this.rigidB.AddRelativeForce(Vector3.up * 200);
		this.rigidB.AddRelativeForce(Vector3.forward * 150);
		this.UnGround();
		this.Timers.Reset("CanBeGrounded");
		this.Timers.Reset("HasLeaped");
	}

	public void LeaveNavMesh()
	{
		// Without an agent the Rigidbody settings are left unchanged.
		if (!(bool)this.ia)
		{
			return;
		}
		this.ia.enabled = false;
		this.rigidB.isKinematic = false;
		this.rigidB.useGravity = true;
		this.animatorManager.SetTrigger("isJumping");
	}

	public void MoveAwayFrom(Transform movingFrom, float distance)
	{
		if (!this.ia.enabled)
		{
			return;
		}
		Vector3 dirNormalized;
		// Targets a point distance units straight away from the threat, kept at this creature's
		// height. Example: threat 1 unit east and distance 10 gives a point 10 units west.
		dirNormalized = (movingFrom.position - this.transform.position).normalized;
		Vector3 posUnit;
		posUnit = this.transform.position - dirNormalized * distance;
		posUnit.y = this.transform.position.y;
		this.SetDestination(posUnit);
	}

	public void SetDestination(Vector3 destination)
	{
		if (!this.ia.enabled)
		{
			return;
		}
		// The old path is cleared first, so when no new destination is set the agent has no path
		// at all.
		this.ia.ResetPath();
		NavMeshPath pathAlreadyHere;
		pathAlreadyHere = new NavMeshPath();
		this.ia.CalculatePath(destination, pathAlreadyHere);
		// A partial path without aggro sets nothing. With aggro, the creature moves to the navmesh
		// point within 1.5 of the target, or leaps if there is none.
		if (pathAlreadyHere.status != NavMeshPathStatus.PathPartial)
		{
			this.ia.SetDestination(destination);
		}
		else if ((bool)this.aggro)
		{
			NavMeshHit hit;
			hit = default(NavMeshHit);
			if (NavMesh.SamplePosition(destination, out hit, 1.5f, -1))
			{
				this.ia.SetDestination(hit.position);
			}
			else
			{
				this.LeapForward();
			}
		}
	}

	public bool IsAlly(Faction autreFaction, Transform trans)
	{
		bool ally;
		ally = true;
		Faction myFaction;
		myFaction = this.faction;
		bool result;
		// The same faction is always an ally. Below, each listed faction pair is hostile, and any
		// faction these branches do not match counts as an ally.
		if (autreFaction == myFaction)
		{
			result = true;
		}
		else
		{
			if (autreFaction == Faction.Player)
			{
				// hatePlayer only affects the player faction, so a creature that hates the player
				// can still be friendly to others.
				if (this.hatePlayer || myFaction == Faction.Monster || myFaction == Faction.HumanBad)
				{
					ally = false;
				}
			}
			else if (autreFaction == Faction.Monster)
			{
				if (myFaction == Faction.HumanNice || myFaction == Faction.HumanBad)
				{
					ally = false;
				}
			}
			else if (autreFaction == Faction.HumanNice)
			{
				if (myFaction == Faction.Monster || myFaction == Faction.HumanBad)
				{
					ally = false;
				}
			}
			else if (autreFaction == Faction.HumanBad)
			{
				if (myFaction == Faction.Monster || myFaction == Faction.HumanNice)
				{
					ally = false;
				}
			}
			// A hostile result also adds the transform to the aggro table.
			if (!ally && (bool)trans)
			{
				this.AddToAggro(trans);
			}
			result = ally;
		}
		return result;
	}

	public void ChangeFaction(Faction newFaction)
	{
		this.faction = newFaction;
		// Stats keeps its own faction copy, which is updated here as well.
		this.sStats.faction = this.faction;
	}

	public void AddToAggro(Transform trans)
	{
		if (trans == this.transform || !trans.gameObject.activeInHierarchy || StaticVariables.isInLoadingScreen)
		{
			return;
		}
		if (this.aggroTable == null)
		{
			this.aggroTable = new Array();
		}
		if (trans.CompareTag("Player"))
		{
			// The player tag sets hatePlayer even when the player is already in the table.
			this.hatePlayer = true;
		}
		if (this.IsInAggroTable(trans))
		{
			return;
		}
		this.aggroTable.push(trans);
		if (!this.aggro)
		{
			this.ChangeAggro(trans);
		}
		// The target is pushed before sharing, so partners that share back with this creature find
		// it in the table and the recursion stops. Partners carrying TasSkeleton are woken up
		// through Activation instead of being given the target.
		for (int i = 0; i < this.shareAggroWith.Length; i++)
		{
			if (!this.shareAggroWith[i].IsInAggroTable(trans))
			{
				TasSkeleton skellyScript;
				skellyScript = (TasSkeleton)this.shareAggroWith[i].gameObject.GetComponent(typeof(TasSkeleton));
				if ((bool)skellyScript)
				{
					skellyScript.Activation();
				}
				else
				{
					this.shareAggroWith[i].AddToAggro(trans);
				}
			}
		}
	}

	public void RemoveFromAggro(Transform trans)
	{
		this.aggroTable.Remove(trans);
		// Losing the current target picks a random remaining entry, or clears aggro when the table
		// is empty.
		if (trans == this.aggro)
		{
			if (this.aggroTable.length > 0)
			{
				this.ChangeAggro((Transform)this.aggroTable[UnityEngine.Random.Range(0, this.aggroTable.length)]);
			}
			else
			{
				this.ChangeAggro(null);
			}
		}
	}

	public void ChangeAggro(Transform target)
	{
		// A missing or inactive target falls back to the first table entry. fleeFromFights turns a
		// new target into a fear target as well.
		if ((bool)target && target.gameObject.activeInHierarchy)
		{
			if (this.fleeFromFights)
			{
				this.fleeing = target;
			}
			this.aggro = target;
		}
		else if (this.aggroTable.length > 0)
		{
			this.aggro = (Transform)this.aggroTable[0];
		}
		else
		{
			this.aggro = null;
		}
		// Restarting both timers gives a new target a full sight window and a full attack delay.
		this.Timers.Reset("AggroOutOfSight");
		this.Timers.Reset("AttackCD");
		// The aggro sound plays only when the requested target actually became the target.
		if (this.aggro == target)
		{
			if ((bool)target && this.aggroSounds.Length > 0 && this.sStats.vie.cur > 0)
			{
				this.sAudioPlayer.PlaySound(this.aggroSounds, -1);
			}
		}
	}

	public bool IsInAggroTable(Transform trans)
	{
		if (this.aggroTable == null)
		{
			return false;
		}
		for (int i = 0; i < this.aggroTable.length; i++)
		{
			if ((Transform)this.aggroTable[i] == trans)
			{
				return true;
			}
		}
		return false;
	}

	public void HatePlayer()
	{
		// A static creature (radius 0) gets a 0.1 radius so it can move again, and its dialog is
		// no longer marked immobile.
		if (this.eloignementMaxPosDepart == 0)
		{
			this.eloignementMaxPosDepart = 0.1f;
			if ((bool)(NPCDialog)this.GetComponent(typeof(NPCDialog)))
			{
				((NPCDialog)this.GetComponent(typeof(NPCDialog))).immobile = false;
			}
		}
		this.hatePlayer = true;
		// Passive faction plus hatePlayer makes the creature hostile only to the player in IsAlly.
		this.ChangeFaction(Faction.Passive);
	}

	public void OnCollisionEnter(Collision coli)
	{
		ContactPoint coPoint;
		if (!this.isGrounded)
		{
			int contactIndex;
			contactIndex = 0;
			ContactPoint[] contacts;
			contacts = coli.contacts;
			for (int count = contacts.Length; contactIndex < count; contactIndex++)
			{
				coPoint = contacts[contactIndex];
				// While airborne, any contact below the pivot counts as landing and tries to
				// return to the navmesh.
				if (!(coPoint.point.y >= this.transform.position.y))
				{
					this.BackToNavMesh();
					break;
				}
			}
		}
	}
}
