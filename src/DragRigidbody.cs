/*
 * Lets the player grab a non-kinematic rigidbody under the screen center and pull it with a
 * SpringJoint placed on a separate kinematic dragger object. Update handles the keys: pressing
 * Grab items raycasts and attaches the joint, DragObject then moves the dragger along the view ray
 * every frame while the key is held, and releasing the key, moving more than 3 units away or
 * pressing Use item lets go. The held body's gravity, mass and drag are saved when it is grabbed
 * and written back by RestoreRB, which also clears Inventory.grabedItem.
 */
using UnityEngine;
using System;
using System.Collections;
using Boo.Lang;
using UnityScript.Lang;

[Serializable]
public class DragRigidbody : MonoBehaviour
{
    private Inventory Inventaire;

    private AudioPlayer sAudioPlayer;

    public Camera cam;

    public float spring;

    public float damper;

    public float drag;

    public float angularDrag;

    public float distance;

    public bool attachToCenterOfMass;

    private SpringJoint springJoint;

    public Rigidbody draggedRB;

    [HideInInspector]
    public GameObject draggedGo;

    /// <summary>
    /// rbMass, rbDrag, rbAngDrag and rbUseGravity keep the held body's original values so RestoreRB
    /// can put them back.
    /// </summary>
    public float rbMass;

    public float rbDrag;

    public float rbAngDrag;

    private bool rbUseGravity;

    public DragRigidbody()
    {
        spring = 50f;
        damper = 5f;
        drag = 5f;
        angularDrag = 5f;
        distance = 0.2f;
    }

    public virtual void Start()
    {
        Inventaire = (Inventory)transform.root.GetComponent(typeof(Inventory));
        sAudioPlayer = (AudioPlayer)transform.root.GetComponent(typeof(AudioPlayer));
    }

    public virtual void Update()
    {
        // Reset every frame, so the joint's maxDistance is 0.1 whatever the inspector holds.
        distance = 0.1f;
        if (draggedRB)
        {
            // Releasing Grab items restores the body; otherwise a distance above 3 drops it, and
            // Use item throws it.
            if (cInput.GetKeyUp("Grab items"))
            {
                RestoreRB();
            }
            else if (Vector3.Distance(transform.position, draggedRB.transform.position) > 3)
            {
                DropItem(false);
            }
            else if (cInput.GetKeyDown("Use item"))
            {
                DropItem(true);
                // Returns so the same frame does not go on to the grab check below.
                return;
            }
        }
        if (cInput.GetKeyDown("Grab items"))
        {
            FindCamera();
            Ray ray = Camera.main.ViewportPointToRay(new Vector3(0.5f, 0.5f, 0f));
            RaycastHit raycastHit;
            raycastHit = new RaycastHit();
            // Bits 2, 4, 8 and 15 sum to 33044; inverting them lets the 1.5 unit raycast hit every
            // layer except those four, which include Unity's built-in Ignore Raycast (2) and Water
            // (4).
            int layerMask = 1 << 2 | 1 << 4 | 1 << 8 | 1 << 15;
            layerMask = ~layerMask;
            if (Physics.Raycast(ray, out raycastHit, 1.5f, layerMask))
            {
                if (raycastHit.rigidbody && !raycastHit.rigidbody.isKinematic)
                {
                    // Originals are captured only for a newly grabbed body; re-grabbing the same
                    // one skips this, so the mass of 1 set below is never saved as its original.
                    if (raycastHit.rigidbody != draggedRB)
                    {
                        if (draggedRB)
                        {
                            // The previous body must be restored before draggedRB is replaced, or
                            // its saved values would be overwritten.
                            RestoreRB();
                        }
                        draggedRB = raycastHit.rigidbody;
                        draggedGo = raycastHit.transform.gameObject;
                        rbUseGravity = draggedRB.useGravity;
                        draggedRB.useGravity = false;
                        rbMass = draggedRB.mass;
                        rbDrag = draggedRB.drag;
                        rbAngDrag = draggedRB.angularDrag;
                        Inventaire.grabedItem = true;
                    }
                    raycastHit.rigidbody.mass = 1f;
                    // The dragger is created once and reused until DropItem destroys its
                    // SpringJoint; being kinematic, its body moves only when code sets its
                    // position.
                    if (!springJoint)
                    {
                        GameObject dragger = new GameObject("Rigidbody dragger");
                        Rigidbody draggerRB = dragger.AddComponent<Rigidbody>();
                        springJoint = dragger.AddComponent<SpringJoint>();
                        draggerRB.isKinematic = true;
                    }
                    // The dragger starts at the hit point, so the spring begins slack and pulls
                    // only as the view moves.
                    springJoint.transform.position = raycastHit.point;
                    if (!attachToCenterOfMass)
                    {
                        springJoint.anchor = Vector3.zero;
                    }
                    else
                    {
                        Vector3 anchor = transform.TransformDirection(raycastHit.rigidbody.centerOfMass) + raycastHit.rigidbody.transform.position;
                        anchor = springJoint.transform.InverseTransformPoint(anchor);
                        springJoint.anchor = anchor;
                    }
                    springJoint.spring = spring;
                    springJoint.damper = damper;
                    springJoint.maxDistance = distance;
                    springJoint.connectedBody = raycastHit.rigidbody;
                    // Started by name with the hit distance, which DragObject keeps as the fixed
                    // reach along the view ray.
                    StartCoroutine("DragObject", raycastHit.distance);
                }
            }
        }
    }

    public virtual void RestoreRB()
    {
        Inventaire.grabedItem = false;
        draggedRB.mass = rbMass;
        draggedRB.drag = rbDrag;
        draggedRB.angularDrag = rbAngDrag;
        draggedRB.useGravity = rbUseGravity;
        // AddForce wakes a sleeping body, so the restored gravity takes effect at once.
        draggedRB.AddForce(Vector3.down * 0.01f);
        draggedRB = null;
        draggedGo = null;
    }

    public virtual void DropItem(bool launch)
    {
        if (launch)
        {
            // The throw force must be applied before RestoreRB, which clears draggedRB.
            draggedRB.AddForce(transform.forward * 200f);
            sAudioPlayer.PlaySound("Jeter");
        }
        RestoreRB();
        // Only the SpringJoint component is removed; because springJoint is then null, the next
        // grab adds a new dragger object.
        UnityEngine.Object.Destroy(springJoint);
    }

    public virtual IEnumerator DragObject(float distance)
    {
        if (!springJoint)
        {
            yield break;
        }
        // A body lying beyond x = 50000 is first brought back to this object's position.
        if (draggedGo.transform.position.x > 50000)
        {
            draggedGo.transform.position = transform.position;
        }
        float oldDrag = springJoint.connectedBody.drag;
        float oldAngularDrag = springJoint.connectedBody.angularDrag;
        if (draggedGo.CompareTag("Idole"))
        {
            springJoint.connectedBody.drag = 3f;
        }
        else
        {
            springJoint.connectedBody.drag = drag;
        }
        springJoint.connectedBody.angularDrag = angularDrag;
        FindCamera();
        // Each frame the dragger is placed distance units along the ray through the screen center,
        // and the spring pulls the body after it.
        while (cInput.GetKey("Grab items"))
        {
            Ray ray = Camera.main.ViewportPointToRay(new Vector3(0.5f, 0.5f, 0f));
            if (!springJoint)
            {
                yield break;
            }
            springJoint.transform.position = ray.GetPoint(distance);
            yield return null;
        }
        // On release, the drag values changed at the start are put back and the joint is detached.
        if (springJoint.connectedBody)
        {
            springJoint.connectedBody.drag = oldDrag;
            springJoint.connectedBody.angularDrag = oldAngularDrag;
            springJoint.connectedBody = null;
        }
    }

    public virtual Camera FindCamera()
    {
        if (cam)
        {
            return cam;
        }
        cam = Camera.main;
        return cam;
    }

    public virtual void Main()
    {
    }
}
