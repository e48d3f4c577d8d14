/*
 * Drives a thrown or fired object: it moves the object, damages what it touches, then disarms it.
 * Start caches sibling components and resolves the thrower through GetLanceur, which makes the
 * projectile ignore the thrower's colliders; WaitAndDisarm later turns those collisions back on.
 * Hits arrive through OnCollisionEnter and OnTriggerEnter and go to MakeAnAttack or GiveDamages.
 * Trigger targets are also kept in targetsStats, which Update uses for periodic damage and
 * OnTriggerExit prunes. An optional timer in timerActiveDesactive switches lethality on and off
 * through Activer.
 */
using UnityEngine;
using UnityScript.Lang;
using System;
using Boo.Lang;
using System.Collections;
using System.Collections.Generic;

[Serializable]
public class Projectile : MonoBehaviour
{
    /// <summary>
    /// Keyed timers on the same object. Update uses "PeriodicDamages" and "ProjectileActifInactif",
    /// and Activer resets the latter, so a Timer component is required whenever
    /// timerActiveDesactive or everyXSeconds is used.
    /// </summary>
    private Timer Timers;
    public AudioPlayer sAudioPlayer;
    private Explosif sExplosif;
    private ParticleSystem particles;
    private AudioSource audioS;
    private Collider myCollider;
    private Rigidbody rigidb;
    private Spells sSpells;
    /// <summary>
    /// When present, OnCollisionEnter takes the sChaine branch and never calls WaitAndDisarm.
    /// </summary>
    private Chaine sChaine;
    /// <summary>
    /// Stats found on the thrower's root or its children by GetLanceur. WaitAndDisarm clears it
    /// unless the object has an Explosif.
    /// </summary>
    public Stats sLanceur;
    public Faction faction;
    /// <summary>
    /// When set, damage only reaches objects tagged Player.
    /// </summary>
    public bool dontKillNPC;
    [HideInInspector]
    public SkillEnum skillToImprove;
    public bool hatePlayer;
    [Header("Damages")]
    public int amountDamagesIfWorld;
    /// <summary>
    /// Above zero, hits apply this amount directly instead of going through the thrower's Attack.
    /// </summary>
    public int fixedDamages;
    /// <summary>
    /// Start turns 0 into 1, so an unset value means no scaling.
    /// </summary>
    public float multiplicateurDegats;
    [Space(5)]
    public Transform lanceur;
    public Objet armeLanceur;
    public bool lethal;
    public bool permanent;
    [Tooltip("Ex: For explosives")]
    public bool dontDoDamageDirectly;
    [Header("Effects")]
    public string typeDamages;
    public Vector2 damageArmor;
    public Vector2 armorPenetration;
    [Space(5)]
    public float everyXSeconds;
    /// <summary>
    /// Percent. 100 always destroys, 0 never does, and other values roll in WaitAndDisarm.
    /// </summary>
    public int chanceDestroyOnImpact;
    public bool stillLethalAfterHit;
    /// <summary>
    /// Added to the position once per frame without deltaTime, so distance per second grows with
    /// frame rate.
    /// </summary>
    public Vector3 vitesse;
    /// <summary>
    /// x is the forced forward speed and y its change per second. An x of 0 or less turns the
    /// feature off.
    /// </summary>
    public Vector2 forwardVelcocityAndAcceleration;
    public float addForceForward;
    [Tooltip("Force si le joueur lance l'objet, default 600")]
    public int forceLancer = 600;
    public bool lookInSpeedDirection;
    public bool canBeSentBack = true;
    public bool countForArcheryAchievement;
    [HideInInspector]
    public Vector3 shootedAtPosition;
    /// <summary>
    /// Stats currently inside the trigger. It is created lazily in Update or OnTriggerEnter and
    /// read by IsInTargets.
    /// </summary>
    private UnityScript.Lang.Array targetsStats;
    /// <summary>
    /// Real time at Start, used by the BlobBall one-second rule in OnCollisionEnter.
    /// </summary>
    private float timeCreation;
    [Tooltip("x = démarre après x secondes, \ny = temps où ça reste actif, z = temps où ça reste inactif")]
    [Header("Active/desactive")]
    public Vector3 timerActiveDesactive;

    public virtual IEnumerator Start()
    {
        // With no thrower assigned, the projectile stands in for it, so GetLanceur still has a
        // root to work from.
        if (!(bool) lanceur)
        {
            lanceur = transform;
        }
        Timers = (Timer) GetComponent(typeof (Timer));
        sChaine = (Chaine) GetComponent(typeof (Chaine));
        timeCreation = Time.realtimeSinceStartup;
        audioS = (AudioSource) GetComponent(typeof (AudioSource));
        particles = (ParticleSystem) GetComponent(typeof (ParticleSystem));
        sExplosif = (Explosif) GetComponent(typeof (Explosif));
        sSpells = (Spells) GetComponent(typeof (Spells));
        rigidb = (Rigidbody) GetComponent(typeof (Rigidbody));
        if ((bool) sExplosif)
        {
            armeLanceur = (Objet) GetComponent(typeof (Objet));
        }
        sAudioPlayer = (AudioPlayer) transform.root.GetComponent(typeof (AudioPlayer));
        if (!(bool) sAudioPlayer)
        {
            sAudioPlayer = (AudioPlayer) GetComponent(typeof (AudioPlayer));
        }
        if (multiplicateurDegats == 0)
        {
            multiplicateurDegats = 1;
        }
        // Must be cached before GetLanceur runs, or the ignore-collision loop there is skipped.
        myCollider = (Collider) GetComponent(typeof (Collider));
        GetLanceur(lanceur);
        // With a timer configured, the object stays harmless for x seconds, then Activer(true)
        // resets "ProjectileActifInactif" so Update's y/z alternation counts from that point.
        if (timerActiveDesactive != Vector3.zero)
        {
            lethal = false;
            Activer(false);
            yield return new WaitForSeconds(timerActiveDesactive.x);
            Activer(true);
        }
    }

    /// <summary>
    /// Uses the root of the given transform as the thrower and takes Stats from the root, or else
    /// from its children. Every collider under that root is ignored by this projectile so it cannot
    /// hit its own launcher.
    /// </summary>
    public virtual void GetLanceur(Transform lanceurR)
    {
        lanceur = lanceurR.root;
        sLanceur = (Stats) lanceur.GetComponent(typeof (Stats));
        if (!(bool) sLanceur)
        {
            sLanceur = (Stats) lanceur.GetComponentInChildren(typeof (Stats));
        }
        if ((bool) myCollider)
        {
            Component[] componentsInChildren = lanceur.GetComponentsInChildren(typeof (Collider));
            int index = 0;
            int length = componentsInChildren.Length;
            while (index < length)
            {
                Physics.IgnoreCollision(myCollider, (Collider) componentsInChildren[index], true);
                index++;
            }
        }
    }

    /// <summary>
    /// Switches particle looping, audio and lethality together, and restarts the active/inactive
    /// timer so the next period is measured from this switch.
    /// </summary>
    public virtual void Activer(bool state)
    {
        if ((bool) particles)
        {
            particles.loop = state;
            particles.Play();
        }
        if ((bool) audioS)
        {
            audioS.enabled = state;
        }
        lethal = state;
        if (timerActiveDesactive != Vector3.zero)
        {
            Timers.Reset("ProjectileActifInactif");
        }
    }

    /// <summary>
    /// Makes sure a Rigidbody exists, adding one if needed, then pushes the object along its
    /// forward axis.
    /// </summary>
    public virtual void AddForceFwd(float forFwd)
    {
        if (!(bool) rigidb)
        {
            rigidb = (Rigidbody) GetComponent(typeof (Rigidbody));
        }
        if (!(bool) rigidb)
        {
            rigidb = (Rigidbody) gameObject.AddComponent(typeof (Rigidbody));
        }
        rigidb.AddForce(transform.forward * forFwd);
    }

    public virtual void Update()
    {
        // Created here so the length check below never reads null. When everyXSeconds is 0, that
        // check short-circuits before touching targetsStats.
        if (targetsStats == null && everyXSeconds > 0)
        {
            targetsStats = new UnityScript.Lang.Array();
        }
        // Each tick sends amountDamagesIfWorld times the multiplier to every registered target,
        // e.g. 4 * 1.5 = 6, and plays the first attack sound once per target hit.
        if (lethal && everyXSeconds > 0 && targetsStats.length > 0 && Timers.AutomaticCooldown("PeriodicDamages", everyXSeconds, true))
        {
            for (int index = 0; index < targetsStats.length; index++)
            {
                Stats target = (Stats) targetsStats[index];
                if ((bool) target && (!dontKillNPC || target.gameObject.tag == "Player"))
                {
                    UnityRuntimeServices.Invoke(target, "TakeDamage", new object[] { amountDamagesIfWorld * multiplicateurDegats, typeDamages, "", lanceur, damageArmor, armorPenetration }, typeof (MonoBehaviour));
                    if ((bool) sAudioPlayer)
                    {
                        sAudioPlayer.PlaySound(sAudioPlayer.attaqueSon[0]);
                    }
                }
            }
        }
        // The active period lasts y and the inactive period lasts z.
        if (timerActiveDesactive != Vector3.zero && Timers.Cooldown("ProjectileActifInactif", lethal ? timerActiveDesactive.y : timerActiveDesactive.z))
        {
            Activer(!lethal);
        }
        if (vitesse != Vector3.zero)
        {
            transform.position += vitesse;
        }
        // The object is only re-aimed along its velocity while lethal, so a disarmed projectile
        // keeps whatever rotation physics gives it.
        if (lookInSpeedDirection && (bool) rigidb && lethal && rigidb.velocity != Vector3.zero)
        {
            transform.rotation = Quaternion.LookRotation(rigidb.velocity);
        }
        if (addForceForward != 0 && (bool) rigidb)
        {
            rigidb.AddForce(transform.forward * addForceForward);
        }
        // Without a positive forced speed or a Rigidbody, the rest of the frame is skipped.
        if (forwardVelcocityAndAcceleration.x <= 0 || !rigidb)
        {
            return;
        }
        // Setting the velocity outright each frame replaces what gravity and forces did, so the
        // flight stays straight along forward. For example x = 10 and y = 2 give a speed of about
        // 12 after one second.
        rigidb.velocity = transform.forward * forwardVelcocityAndAcceleration.x;
        if (forwardVelcocityAndAcceleration.y != 0)
        {
            // Acceleration is scaled by the frame time, so speed growth follows elapsed time.
            forwardVelcocityAndAcceleration.x += forwardVelcocityAndAcceleration.y * Time.deltaTime;
        }
    }

    public virtual IEnumerator OnCollisionEnter(Collision col)
    {
        // Non-lethal projectiles and spells with id 2 ignore collisions.
        if (!lethal || (bool) sSpells && sSpells.id == 2)
        {
            yield break;
        }
        // A BlobBall never reacts to another BlobBall. After its first second it only reacts to
        // Creature or Player.
        if (gameObject.CompareTag("BlobBall"))
        {
            if (col.transform.CompareTag("BlobBall") || !(Time.realtimeSinceStartup - timeCreation <= 1) && !col.transform.CompareTag("Creature") && !col.transform.CompareTag("Player"))
            {
                yield break;
            }
        }
        Transform colTrans = col.transform;
        // Hits on the thrower or on the projectile's own hierarchy are ignored.
        if (colTrans.root == lanceur || colTrans.root == transform)
        {
            yield break;
        }
        // An explosive already counting down does not react to impacts.
        if ((bool) sExplosif && sExplosif.onTimer)
        {
            yield break;
        }
        if (!dontDoDamageDirectly)
        {
            Stats sStats = (Stats) colTrans.GetComponent(typeof (Stats));
            MakeAnAttack(sStats, col.contacts[0].point);
        }
        if ((bool) sChaine)
        {
            lookInSpeedDirection = false;
            // On "Bois" the projectile sticks. It points straight down and casts a ray up to 10
            // units from the contact, and sets the length to distance * 4 - 1 when that exceeds 1,
            // else 0: a distance of 3 gives 11, 0.5 gives 0, and a miss gives 39. Layer 2 is
            // Unity's Ignore Raycast layer.
            if (MaterialBehavior.GetMaterialBehaviorOf(col.gameObject) == "Bois")
            {
                rigidb.isKinematic = true;
                Vector3 previousEuler = transform.localEulerAngles;
                transform.localEulerAngles = new Vector3(-90, 0, 0);
                RaycastHit hit = new RaycastHit();
                int mask = StaticVariables.GetGenericMask();
                gameObject.layer = 2;
                if (Physics.Raycast(col.contacts[0].point, -Vector3.up, out hit, 10, mask))
                {
                    if (hit.distance*4 - 1 > 1)
                    {
                        sChaine.length = (int) (hit.distance*4 - 1);
                    }
                    else
                    {
                        sChaine.length = 0;
                    }
                }
                else
                {
                    sChaine.length = 39;
                }
                sChaine.enabled = true;
                // The rotation is restored one frame later. The projectile is then parented under
                // a new empty object attached to the hit transform, so it follows that object.
                yield return new WaitForEndOfFrame();
                transform.localEulerAngles = previousEuler;
                GameObject nGo = new GameObject();
                nGo.transform.parent = colTrans;
                transform.parent = nGo.transform;
            }
            else if (!col.gameObject.CompareTag("Creature"))
            {
                // On any other surface except creatures, it is replaced by the first
                // InstantiateItem choice, which inherits its velocity, and then destroyed.
                InstantiateItem sInstantiate = (InstantiateItem) GetComponent(typeof (InstantiateItem));
                GameObject goInst = sInstantiate.CreateChoice(0);
                ((Rigidbody) goInst.GetComponent(typeof (Rigidbody))).velocity = ((Rigidbody) gameObject.GetComponent(typeof (Rigidbody))).velocity;
                Destroy(gameObject);
            }
        }
        else if (!permanent)
        {
            // Permanent projectiles stay armed after a hit.
            WaitAndDisarm();
        }
    }

    public virtual void MakeAnAttack(Stats sStats, Vector3 hitPosition)
    {
        // With dontKillNPC, anything that is not the player, or has no Stats, is skipped.
        if (dontKillNPC && (!sStats || !sStats.gameObject.CompareTag("Player")))
        {
            return;
        }
        // The fixed amount is scaled and truncated, e.g. 7 * 1.5 = 10.5 becomes 10. Poison damage
        // is applied through GetPoisoned instead of TakeDamage.
        if (fixedDamages > 0)
        {
            if ((bool) sStats)
            {
                if (typeDamages == "Poison")
                {
                    sStats.GetPoisoned((int) (fixedDamages*multiplicateurDegats));
                }
                else
                {
                    sStats.TakeDamage((int) (fixedDamages*multiplicateurDegats), typeDamages, string.Empty, lanceur, damageArmor, armorPenetration, hitPosition);
                }
            }
        }
        else if ((bool) sStats)
        {
            // A weapon-based attack needs the thrower's Stats; without them only the object's name
            // is printed.
            if ((bool) armeLanceur)
            {
                if (!(bool) sLanceur)
                {
                    print(name);
                }
                else
                {
                    sLanceur.Attack(sStats, false, armeLanceur, typeDamages, multiplicateurDegats, hitPosition);
                    // Player shots that land more than 17 units from shootedAtPosition count
                    // toward archery progress.
                    if (countForArcheryAchievement && lanceur.CompareTag("Player") && (Vector3.Distance(transform.position, shootedAtPosition) > 17))
                    {
                        StaticVariables.mainMenu.ProgressHF(4);
                    }
                }
            }
            else if ((bool) sLanceur)
            {
                // Needs a thrower with Stats; without one no attack is made.
                sLanceur.Attack(sStats, false, null, typeDamages, multiplicateurDegats, hitPosition);
            }
        }
    }

    /// <summary>
    /// Returns true only when damage was applied. targetStats must be non-null. The ally check uses
    /// the thrower's faction when the thrower has Stats, otherwise this projectile's own faction,
    /// and a successful hit raises skillToImprove for the thrower.
    /// </summary>
    public virtual bool GiveDamages(Stats targetStats, int damages, string type, string son, Vector2 damageArmor, Vector2 armorPenetration)
    {
        int result;
        if (dontKillNPC && targetStats.gameObject.tag != "Player")
        {
            result = 0;
        }
        else if (!targetStats.IsAlly((bool) sLanceur ? sLanceur.faction : faction, hatePlayer))
        {
            targetStats.TakeDamage(damages, type, son, lanceur, damageArmor, armorPenetration);
            if ((bool) sLanceur)
            {
                sLanceur.IncreaseSkill(skillToImprove);
            }
            result = 1;
        }
        else
        {
            result = 0;
        }
        return result != 0;
    }

    public virtual void OnTriggerEnter(Collider col)
    {
        var layer = col.gameObject.layer;
        Transform trTarget = col.transform;
        // Colliders on layers 24 and 15 are ignored entirely.
        if ((layer == 24 || layer == 15))
        {
            return;
        }
        Stats targetStats = (Stats) trTarget.GetComponent(typeof (Stats));
        Objet targetObjet = (Objet) trTarget.GetComponent(typeof (Objet));
        Explosif targetExplosif = (Explosif) trTarget.GetComponent(typeof (Explosif));
        BreakModel targetBreak = (BreakModel) trTarget.GetComponent(typeof (BreakModel));
        // Breakable models break on contact even when the projectile is not lethal.
        if ((bool) targetBreak && targetBreak.attacksBreaks)
        {
            StartCoroutine(((BreakModel) col.GetComponent(typeof (BreakModel))).Break(1));
        }
        // Fixed damage here is not scaled by multiplicateurDegats; the type is empty and "Magic"
        // is the sound. A successful hit returns early, which skips target registration, cooking
        // and ignition.
        if (fixedDamages > 0 && lethal)
        {
            if ((bool) targetStats && GiveDamages(targetStats, fixedDamages, string.Empty, "Magic", damageArmor, armorPenetration))
            {
                return;
            }
        }
        else if (lethal && (bool) sLanceur)
        {
            if (trTarget.root == lanceur || trTarget.root == transform)
            {
                return;
            }
            if ((bool) sExplosif && sExplosif.onTimer)
            {
                return;
            }
            if (!dontDoDamageDirectly)
            {
                MakeAnAttack(targetStats, transform.position);
                // A spell with id 1 removes its force field once it touches something with Stats.
                if ((bool) targetStats && (bool) sSpells && sSpells.id == 1)
                {
                    StartCoroutine(sSpells.DestroyForceField(false));
                }
            }
            if (!permanent)
            {
                WaitAndDisarm();
            }
        }
        // Registers each Stats once so Update's periodic damage can reach it while it stays
        // inside.
        if ((bool) targetStats && !IsInTargets(targetStats))
        {
            if (targetsStats == null)
            {
                targetsStats = new UnityScript.Lang.Array();
            }
            targetsStats.push(targetStats);
        }
        // "Feu" damage cooks objects that have cooking results, with a crafting sound when one is
        // set.
        if ((bool) targetObjet && targetObjet.getCooked.Length > 0 && typeDamages == "Feu")
        {
            if (!(bool) sAudioPlayer || !(bool) sAudioPlayer.artisanat[0])
            {
                print(name + " n'a pas de son mais permet de cuisiner des trucs");
            }
            else
            {
                sAudioPlayer.PlaySound(sAudioPlayer.artisanat[0]);
            }
            targetObjet.GetCooked();
        }
        // "Feu" damage also sets off explosives it touches.
        if ((bool) targetExplosif && typeDamages == "Feu")
        {
            StartCoroutine(targetExplosif.Explode(false));
        }
    }

    public virtual void OnTriggerExit(Collider col)
    {
        // Taking away a registered Stats stops periodic damage on it. Unregistered or Stats-less
        // colliders are ignored.
        Stats oldTargetStats = (Stats) col.GetComponent(typeof (Stats));

        if (!oldTargetStats || !IsInTargets(oldTargetStats))
        {
            return;
        }
        targetsStats.Remove(oldTargetStats);
    }

    /// <summary>
    /// Linear scan by reference. Returns false when no list has been created yet.
    /// </summary>
    public virtual bool IsInTargets(Stats script)
    {
        int result;
        if (targetsStats == null)
        {
            result = 0;
        }
        else
        {
            int index = 0;
            while (true)
            {
                if (index >= targetsStats.length)
                {
                    result = 0;
                    break;
                }
                if (targetsStats[index] == script)
                {
                    result = 1;
                    break;
                }
                index++;
            }
        }
        return result != 0;
    }

    public virtual void GetPuissanceFromInventory(Vector2 newPuissance)
    {
    }

    public virtual void WaitAndDisarm()
    {
        // With stillLethalAfterHit the projectile keeps its lethality, layer, thrower references
        // and lights after a hit.
        if (!stillLethalAfterHit)
        {
            lethal = false;
        }
        // Collisions with the thrower's colliders are re-enabled here, reversing GetLanceur. This
        // has to happen before lanceur is cleared below, or the loop would be skipped.
        if ((bool) myCollider && (bool) lanceur)
        {
            Component[] componentsInChildren = lanceur.GetComponentsInChildren(typeof (Collider));
            int index = 0;
            int length = componentsInChildren.Length;
            while (index < length)
            {
                Physics.IgnoreCollision(myCollider, (Collider) componentsInChildren[index], false);
                index++;
            }
        }
        if (!stillLethalAfterHit)
        {
            gameObject.layer = 0;
            // Explosives keep their thrower references; other projectiles drop them.
            if (!(bool) sExplosif)
            {
                sLanceur = null;
                lanceur = null;
            }
            // Only lights on direct children are switched off.
            foreach (Transform tr in transform)
            {
                if ((bool) ((Light) tr.GetComponent(typeof (Light))))
                {
                    ((Light) tr.GetComponent(typeof (Light))).enabled = false;
                }
            }
        }
        // At 100 percent the first available removal is used: explode, split, DoDestroy, or plain
        // Destroy.
        if (chanceDestroyOnImpact == 100)
        {
            if ((bool) sExplosif)
            {
                StartCoroutine(sExplosif.Explode(false));
            }
            else if ((bool) ((Objet) GetComponent(typeof (Objet))))
            {
                ((Objet) GetComponent(typeof (Objet))).SplitAndDisable(true);
            }
            else if ((bool) ((DestroyInStyle) GetComponent(typeof (DestroyInStyle))))
            {
                ((DestroyInStyle) GetComponent(typeof (DestroyInStyle))).DoDestroy();
            }
            else
            {
                Destroy(gameObject);
            }
        }
        else if (chanceDestroyOnImpact != 0)
        {
            // Range gives 0 to 99 and the test is inclusive, so a chance of 30 succeeds on 31 of
            // the 100 values. This path needs an Objet component.
            int randomChanceToDestroy = UnityEngine.Random.Range(0, 100);
            if (randomChanceToDestroy <= chanceDestroyOnImpact)
            {
                ((Objet) GetComponent(typeof (Objet))).SplitAndDisable(true);
            }
        }
    }
}
