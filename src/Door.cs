/*
 * Animates a door in one of several styles chosen by ouverture, driven by its public open flag.
 * Close and StrictlyOpen flip open, play the door sound and adjust the collider, while Open
 * returns a coroutine enumerator. Update then reads open every frame and moves the transform, or
 * its two child parts, toward the matching end pose, snapping once close enough. Awake must
 * capture the starting rotation, position or children before Update uses them, and Start caches
 * the collider and audio source and sets sensOuverture. Doors with a linkedDoor or a newMap are
 * never animated by Update.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityScript.Lang;
using UnityEngine.SceneManagement;

[Serializable]
public partial class Door : MonoBehaviour
{
    private Collider cCollider;

    private AudioSource audioS;

    private SaveLoad sSaveLoad;

    private Stats playerStats;

    /// <summary>
    /// Filled lazily in Update from the first object tagged Player, and sSaveLoad is read from that
    /// same object.
    /// </summary>
    public Transform player;

    public bool blink;

    /// <summary>
    /// When set, or when newMap is non-empty, Update skips all animation for this door.
    /// </summary>
    public Transform linkedDoor;

    public string newMap;

    public Vector3 newPos;

    [Tooltip("0 = -z| -90 = -x | 180 = z | 90 = x")]
    public int newLookDir;

    /// <summary>
    /// When true, Start sets sensOuverture to -1, so a Trappe turns to startingRot - 90 instead of
    /// startingRot + 90.
    /// </summary>
    public bool inverseSensOuverture;

    /// <summary>
    /// Fraction of the remaining gap covered each frame by the Lerp calls in Update; 0.05 means 5%
    /// of what is left per frame.
    /// </summary>
    private float vitesseOuverture;

    private int sensOuverture;

    public bool disableCollisionOnceOpened;

    public bool onlyByTrigger;

    public Ouverture ouverture;

    public bool open;

    /// <summary>
    /// Whole degrees, truncated by the int cast: local x for a Trappe, local y for the swinging and
    /// vertical styles.
    /// </summary>
    private int startingRot;

    private Vector3 startingPos;

    /// <summary>
    /// Drop of a CoulissanteVert door below startingPos.y when open; a negative value raises it
    /// instead.
    /// </summary>
    public float deplacementDistance;

    /// <summary>
    /// Index 0 is the child named Gauche and index 1 is Droite; only filled for
    /// CoulissanteHorDouble.
    /// </summary>
    private Transform[] parts;

    [Space(10)]
    public float totalRotation;

    public bool debug;

    public Door()
    {
        vitesseOuverture = 0.05f;
        sensOuverture = 1;
        deplacementDistance = 1.49f;
    }

    public virtual void OnDrawGizmos()
    {
        // The half-transparent gray line to newPos is drawn only when newPos is set and newMap is
        // empty or names the open scene.
        if (newPos != Vector3.zero)
        {
            if (!(newMap == string.Empty) && !(newMap == SceneManager.GetActiveScene().name))
            {
                return;
            }
            Gizmos.color = Color.gray;
            Color color = Gizmos.color;
            color.a = 0.5f;
            Gizmos.color = color;
            Gizmos.DrawLine(transform.position, newPos);
        }
    }

    public virtual void Awake()
    {
        // Each style records only what Update needs: Trappe the local x angle,
        // CoulissanteHorDouble its two children, every other style the local y angle and local
        // position.
        if (ouverture == Ouverture.Trappe)
        {
            startingRot = (int)transform.localEulerAngles.x;
        }
        else
        {
            if (ouverture != Ouverture.CoulissanteHorDouble)
            {
                startingRot = (int)transform.localEulerAngles.y;
                startingPos = transform.localPosition;
                return;
            }
            // Children are looked up by exact name, so this style needs children called Gauche and
            // Droite.
            parts = new Transform[] { transform.Find("Gauche"), transform.Find("Droite") };
        }
    }

    public virtual void Start()
    {
        // A door with a destination map or position must also carry a Trigger, whose
        // soundFromPlayer is set true.
        if (newMap != string.Empty || newPos != Vector3.zero)
        {
            ((Trigger)GetComponent(typeof(Trigger))).soundFromPlayer = true;
        }
        audioS = (AudioSource)GetComponent(typeof(AudioSource));
        cCollider = (Collider)GetComponent(typeof(Collider));
        if (inverseSensOuverture)
        {
            sensOuverture = -1;
        }
    }

    public virtual void Update()
    {
        // Unity's bool test on Transform also treats a destroyed player as missing, so the lookup
        // repeats each frame until a tagged player exists.
        if (!player)
        {
            GameObject playerGo = GameObject.FindGameObjectWithTag("Player");
            if (playerGo)
            {
                player = playerGo.transform;
                sSaveLoad = (SaveLoad)player.GetComponent(typeof(SaveLoad));
            }
        }
        // Only doors with no linkedDoor and no newMap animate here; the others keep their pose.
        if (!linkedDoor && newMap == string.Empty)
        {
            float deltaAngle;
            deltaAngle = 0f;
            if (ouverture != Ouverture.Trappe)
            {
                if (ouverture != Ouverture.CoulissanteVert)
                {
                    if (ouverture != Ouverture.CoulissanteHorDouble)
                    {
                        // Default style: a 90 degree swing at 180 degrees per second. At 60 fps
                        // deltaTime is about 0.0167, so each frame adds about 3 degrees and the
                        // swing ends after about 30 frames, half a second.
                        int swingSpeed = 180;
                        float yaw = transform.rotation.eulerAngles.y;
                        if (open && Mathf.Abs(totalRotation) < 90f)
                        {
                            // AngleAxis around world up rebuilds the whole rotation from yaw
                            // alone, so any x or z tilt on the door is dropped while it swings.
                            transform.rotation = Quaternion.AngleAxis(yaw + Time.deltaTime * (float)swingSpeed, Vector3.up);
                            totalRotation = totalRotation + Time.deltaTime * (float)swingSpeed;
                        }
                        else if (!open && totalRotation > 0f)
                        {
                            // Closing runs while totalRotation is above 0; the last step can take
                            // it slightly below 0, after which the closed branch pins the pose.
                            transform.rotation = Quaternion.AngleAxis(yaw - Time.deltaTime * (float)swingSpeed, Vector3.up);
                            totalRotation = totalRotation - Time.deltaTime * (float)swingSpeed;
                        }
                        else if (open)
                        {
                            // Once 90 degrees are reached, yaw is pinned to startingRot + 90 every
                            // frame, removing the overshoot of the last step.
                            Vector3 eulerAngles = transform.eulerAngles;
                            eulerAngles.y = (float)(startingRot + 90);
                            transform.eulerAngles = eulerAngles;
                        }
                        else
                        {
                            // Closed and fully swung back: yaw is pinned to startingRot every
                            // frame.
                            Vector3 eulerAngles = transform.eulerAngles;
                            eulerAngles.y = (float)(startingRot + 0);
                            transform.eulerAngles = eulerAngles;
                        }
                    }
                    else
                    {
                        // Sliding pair: both children move toward local x 0.5 when closing and
                        // toward 0.99 and 0.01 when opening. With vitesseOuverture 0.05, Gauche
                        // going from 0.99 to 0.5 first moves to 0.99 + (0.5 - 0.99) * 0.05 =
                        // 0.9655.
                        if (!open && parts[0].localPosition.x != 0.5f)
                        {
                            parts[0].localPosition = new Vector3(Mathf.Lerp(parts[0].localPosition.x, 0.5f, vitesseOuverture), parts[0].localPosition.y, parts[0].localPosition.z);
                            parts[1].localPosition = new Vector3(Mathf.Lerp(parts[1].localPosition.x, 0.5f, vitesseOuverture), parts[1].localPosition.y, parts[1].localPosition.z);
                            // Lerp only approaches its target, so both parts are snapped to 0.5
                            // once Gauche is within 0.01; otherwise the != test would keep this
                            // branch running.
                            if (parts[0].localPosition.x < 0.51f)
                            {
                                parts[0].localPosition = new Vector3(0.5f, parts[0].localPosition.y, parts[0].localPosition.z);
                                parts[1].localPosition = new Vector3(0.5f, parts[1].localPosition.y, parts[1].localPosition.z);
                            }
                        }
                        else if (open && parts[0].localPosition.x != 0.99f)
                        {
                            parts[0].localPosition = new Vector3(Mathf.Lerp(parts[0].localPosition.x, 0.99f, vitesseOuverture), parts[0].localPosition.y, parts[0].localPosition.z);
                            parts[1].localPosition = new Vector3(Mathf.Lerp(parts[1].localPosition.x, 0.01f, vitesseOuverture), parts[1].localPosition.y, parts[1].localPosition.z);
                            // Same snap when opening: both parts jump to their end positions once
                            // Gauche passes 0.98.
                            if (parts[0].localPosition.x > 0.98f)
                            {
                                parts[0].localPosition = new Vector3(0.99f, parts[0].localPosition.y, parts[0].localPosition.z);
                                parts[1].localPosition = new Vector3(0.01f, parts[1].localPosition.y, parts[1].localPosition.z);
                            }
                        }
                    }
                }
                else
                {
                    // Vertical slide between startingPos.y when closed and startingPos.y -
                    // deplacementDistance when open, using the same 5% per frame Lerp.
                    if (!open && transform.localPosition.y != startingPos.y)
                    {
                        transform.localPosition = new Vector3(transform.localPosition.x, Mathf.Lerp(transform.localPosition.y, startingPos.y, vitesseOuverture), transform.localPosition.z);
                        // The snap test follows the direction of travel: with a positive
                        // deplacementDistance the door rises back, so it snaps once above
                        // startingPos.y - 0.01; a non-positive distance means it comes down, so
                        // the test is reversed.
                        if (deplacementDistance <= 0f)
                        {
                            if (transform.localPosition.y < startingPos.y + 0.01f)
                            {
                                transform.localPosition = new Vector3(transform.localPosition.x, startingPos.y, transform.localPosition.z);
                            }
                        }
                        else if (transform.localPosition.y > startingPos.y - 0.01f)
                        {
                            transform.localPosition = new Vector3(transform.localPosition.x, startingPos.y, transform.localPosition.z);
                        }
                    }
                    else if (open && transform.localPosition.y != (0f - deplacementDistance))
                    {
                        // With the default 1.49 and startingPos.y of 0, the target is -1.49 and
                        // the first opening frame moves y to -0.0745.
                        transform.localPosition = new Vector3(transform.localPosition.x, Mathf.Lerp(transform.localPosition.y, startingPos.y - deplacementDistance, vitesseOuverture), transform.localPosition.z);
                        if (deplacementDistance <= 0f)
                        {
                            if (transform.localPosition.y > startingPos.y - (deplacementDistance + 0.01f))
                            {
                                transform.localPosition = new Vector3(transform.localPosition.x, startingPos.y - deplacementDistance, transform.localPosition.z);
                            }
                        }
                        else if (transform.localPosition.y < startingPos.y - deplacementDistance + 0.01f)
                        {
                            transform.localPosition = new Vector3(transform.localPosition.x, startingPos.y - deplacementDistance, transform.localPosition.z);
                        }
                    }
                }
            }
            else
            {
                // Trappe: turns around local x to startingRot + 90 * sensOuverture when open and
                // back to startingRot when closed, snapping within 0.5 degrees and enabling the
                // collider at either end.
                if (open && Mathf.DeltaAngle(transform.localEulerAngles.x, (float)startingRot + 90 * sensOuverture) != 0f)
                {
                    // localEulerAngles.x is returned in 0..360, so it is compared and interpolated
                    // by angle difference to reach targets such as -90.
                    transform.localEulerAngles = new Vector3(Mathf.LerpAngle(transform.localEulerAngles.x, (float)startingRot + 90 * sensOuverture, vitesseOuverture), transform.localEulerAngles.y, transform.localEulerAngles.z);
                    deltaAngle = Mathf.DeltaAngle(transform.localEulerAngles.x, (float)startingRot + 90 * sensOuverture);
                    if (Mathf.Abs(deltaAngle) < 0.5f)
                    {
                        transform.localEulerAngles = new Vector3((float)startingRot + 90 * sensOuverture, transform.localEulerAngles.y, transform.localEulerAngles.z);
                        cCollider.enabled = true;
                    }
                }
                else if (!open && transform.localEulerAngles.x != (float)startingRot)
                {
                    transform.localEulerAngles = new Vector3(Mathf.LerpAngle(transform.localEulerAngles.x, (float)startingRot, vitesseOuverture), transform.localEulerAngles.y, transform.localEulerAngles.z);
                    deltaAngle = Mathf.DeltaAngle(transform.localEulerAngles.x, (float)startingRot);
                    if (Mathf.Abs(deltaAngle) < 0.5f)
                    {
                        transform.localEulerAngles = new Vector3((float)startingRot, transform.localEulerAngles.y, transform.localEulerAngles.z);
                        cCollider.enabled = true;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Builds a fresh enumerator on each call, meant for StartCoroutine; the triggered flag and
    /// this door travel with it through OpenGenerator.
    /// </summary>
    public virtual IEnumerator Open(bool triggered)
    {
        return new Door.OpenGenerator(triggered, this).GetEnumerator();
    }

    /// <summary>
    /// Returns false and changes nothing when the door reacts only to triggers and triggered is
    /// false, or when it is already closed.
    /// </summary>
    public virtual bool Close(bool triggered)
    {
        if ((onlyByTrigger && !triggered) || !open)
        {
            return false;
        }
        open = false;
        if (ouverture == Ouverture.CoulissanteHorDouble)
        {
            // open was just set false, so this enables the collider of a CoulissanteHorDouble door
            // as soon as it starts closing.
            cCollider.enabled = !open;
        }
        if (audioS)
        {
            // Volume comes from the saved VolumeSound setting on a 0 to 10 scale; the default of 7
            // gives 0.7.
            audioS.volume = PlayerPrefs.GetInt("VolumeSound", 7) / 10f;
            audioS.Play();
        }
        return true;
    }

    /// <summary>
    /// Mirror of Close: returns false when the door is already open or when a trigger is required
    /// but missing.
    /// </summary>
    public virtual bool StrictlyOpen(bool triggered)
    {
        if ((onlyByTrigger && !triggered) || open)
        {
            return false;
        }
        open = true;
        if (ouverture == Ouverture.CoulissanteHorDouble)
        {
            // open is now true, so the coroutine disables the collider half a second after the
            // sliding pair starts opening.
            StartCoroutine(WaitAndChangeCollider(0.5f, !open));
        }
        if (audioS)
        {
            audioS.volume = PlayerPrefs.GetInt("VolumeSound", 7) / 10f;
            audioS.Play();
        }
        return true;
    }

    /// <summary>
    /// state is unboxed as a bool, so callers must pass a boxed bool.
    /// </summary>
    public virtual IEnumerator WaitAndChangeCollider(float time, object state)
    {
        yield return new WaitForSeconds(time);
        cCollider.enabled = RuntimeServices.UnboxBoolean(state);
    }

    public virtual void Main()
    {
    }

    [Serializable]
    internal sealed partial class OpenGenerator : GenericGenerator<WaitForSeconds>
    {
        internal bool triggered;

        internal Door self_;

        /// <summary>
        /// Keeps the arguments so that each GetEnumerator call can hand them to a new
        /// OpenEnumerator.
        /// </summary>
        public OpenGenerator(bool triggered, Door self_)
        {
            this.triggered = triggered;
            this.self_ = self_;
        }

        /// <summary>
        /// A new enumerator on each call keeps separate coroutine runs from sharing progress.
        /// </summary>
        public override IEnumerator<WaitForSeconds> GetEnumerator()
        {
            return new Door.OpenGenerator.OpenEnumerator(this.triggered, this.self_);
        }

        [Serializable]
        internal sealed partial class OpenEnumerator : GenericGeneratorEnumerator<WaitForSeconds>, IEnumerator
        {
            internal int currentLine;

            internal Vector3 startPosition;

            internal int currentLine2;

            internal Vector3 startPosition2;

            internal bool triggered;

            internal Door self_;

            public OpenEnumerator(bool triggered, Door self_)
            {
                this.triggered = triggered;
                this.self_ = self_;
            }
        }
    }
}
