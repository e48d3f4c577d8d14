/*
 * Removes a game object in one of two ways. With shrink, Update turns removal into a gradual
 * scale-down followed by Destroy; with demembrement, the object's rendered children break off into
 * loose physics bodies. DoDestroy picks the mode and can be triggered after a delay from Start,
 * through WaitAndDestroy, or by a direct call. When bossTempleTurret is set, it first reports the
 * turret to the boss object.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class DestroyInStyle : MonoBehaviour
{
    public bool shrink;

    public bool demembrement;

    [Tooltip("L\'objet sur lequel est ce script recevra aussi un rigidbody, perdra son parent, etc...")]
    public bool demembreTransformAvec;

    /// <summary>
    /// Set only by Shrink; Update does nothing until it is true.
    /// </summary>
    private bool markedToBeDestroyed;

    public bool startDirectly;

    public float delay;

    [Header("Misc.")]
    public bool bossTempleTurret;

    public virtual IEnumerator Start()
    {
        if (startDirectly)
        {
            yield return new WaitForSeconds(delay);
            DoDestroy();
        }
    }

    public virtual void DoDestroy()
    {
        // Requires a scene object named exactly Boss Securite Temple that has a BossSecuriteTemple
        // component.
        if (bossTempleTurret)
            ((BossSecuriteTemple)GameObject
                    .Find("Boss Securite Temple").GetComponent(typeof(BossSecuriteTemple)))
                .TurretDestroyed(gameObject);
        if (shrink)
            Shrink();
        else if (demembrement)
            Demembrement(transform);
    }

    public virtual IEnumerator WaitAndDestroy(float toWait)
    {
        yield return new WaitForSeconds(toWait);
        DoDestroy();
    }

    public virtual void Update()
    {
        if (markedToBeDestroyed && shrink)
        {
            // Each frame moves the scale 10% of the way to zero, so a scale of 1 goes to 0.9, then
            // 0.81, and drops below 0.05 after 29 frames; only x is tested, and the speed depends
            // on frame rate.
            transform.localScale =
                Vector3.Lerp(transform.localScale, Vector3.zero, 0.1f);
            if (transform.localScale.x < 0.05f)
                Destroy(gameObject);
        }
    }

    public virtual void Shrink()
    {
        shrink = true;
        markedToBeDestroyed = true;
    }

    public virtual void Demembrement(Transform tr)
    {
        UnityScript.Lang.Array parts = new UnityScript.Lang.Array();
        // Children are collected before any of them is unparented, since detaching inside a
        // GetChild loop would shift the indices.
        for (int i = 0; i < tr.childCount; i++)
        {
            parts.push(tr.GetChild(i));
        }

        if (demembreTransformAvec && tr == transform)
        {
            parts.push(transform);
            if ((bool)GetComponent(typeof(GoTo)))
                Destroy(GetComponent(typeof(GoTo)));
        }

        for (int j = 0; j < parts.length; j++)
        {
            Transform part = (Transform)parts[j];
            if (part.gameObject.name.Contains("Effect_"))
                part.gameObject.SetActive(false);
            else
            {
                // Only parts with a Renderer become physics pieces; other parts stay attached, but
                // their children are still visited below.
                if (part.GetComponent(typeof(Renderer)))
                {
                    part.gameObject.tag = "Untagged";
                    part.gameObject.layer = 0;
                    if (part.GetComponent(typeof(Animator)))
                        ((Animator)part.GetComponent(typeof(Animator))).enabled = false;
                    Destroy(part.GetComponent(typeof(Collider)));
                    // The collider is made convex because Unity does not allow a concave
                    // MeshCollider on a non-kinematic Rigidbody.
                    MeshCollider meshCollider =
                        (MeshCollider)part.gameObject.AddComponent(typeof(MeshCollider));
                    meshCollider.convex = true;
                    UnityEngine.Rigidbody rigidbody =
                        (UnityEngine.Rigidbody)part.gameObject.GetComponent(typeof(Rigidbody));
                    if (!rigidbody)
                    {
                        rigidbody =
                            (UnityEngine.Rigidbody)part.gameObject.AddComponent(typeof(Rigidbody));
                    }

                    part.parent = null;
                    // Explosion with force 50, radius 2 and upward modifier 2, centred on the
                    // part's own position.
                    rigidbody.AddExplosionForce(
                        50,
                        part.position, 2,
                        2.0f);
                }

                // Recursion skips the root so it is never walked twice; inside the recursive call
                // tr differs from transform, so the root is not added again.
                if (part.childCount > 0 && part != transform)
                {
                    Demembrement(part);
                }
            }
        }
    }
}
