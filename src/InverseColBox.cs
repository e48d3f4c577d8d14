/*
 * Turns this object's box into six inward-facing walls. Awake creates six quads, one per face,
 * each sized from the object's localScale and set half a scale-length out along an axis. It gives
 * each quad a BoxCollider in place of its MeshCollider and removes its renderer. It then parents
 * the quads to this object and destroys the object's own collider. What is left is a hollow,
 * invisible box whose inside can be entered and walked on.
 */
using System;
using UnityEngine;

[Serializable]
public class InverseColBox : MonoBehaviour
{
    /// <summary>
    /// The context menu entry allows building the walls again from the inspector.
    /// </summary>
    [ContextMenu("CreateCube")]
    public virtual void Awake()
    {
        Transform[] quad = new Transform[6];
        // The rotation is cleared while the quads are placed, because their positions and angles
        // are set in world space along the world axes. Once the quads are parented, restoring the
        // rotation turns them with the box.
        Quaternion savedRotation = transform.rotation;
        transform.rotation = Quaternion.identity;
        for (int i = 0; i < quad.Length; i++)
        {
            quad[i] = GameObject.CreatePrimitive(PrimitiveType.Quad).transform;
            quad[i].position = transform.position;
            quad[i].name = "Quad_" + i;
        }
        // For a scale of (4, 2, 6), faces 0 and 1 are 4 by 2 at z minus 3 and z plus 3. Faces 2
        // and 3 are 4 by 6 at y minus 1 and y plus 1. Faces 4 and 5 are 2 by 6 at x plus 2 and x
        // minus 2.
        quad[0].localScale = new Vector3(transform.localScale.x, transform.localScale.y, 1);
        // The quads have no parent yet, so their local position equals their world position.
        Vector3 position = quad[0].localPosition;
        position.z -= transform.localScale.z / 2;
        quad[0].localPosition = position;
        quad[1].localScale = new Vector3(transform.localScale.x, transform.localScale.y, 1);
        position = quad[1].localPosition;
        position.z += transform.localScale.z / 2;
        quad[1].localPosition = position;
        quad[2].localScale = new Vector3(transform.localScale.x, transform.localScale.z, 1);
        position = quad[2].localPosition;
        position.y -= transform.localScale.y / 2;
        quad[2].localPosition = position;
        Vector3 angles = quad[2].localEulerAngles;
        // This rotation and the 270 degrees on face 3 lay the upright quads flat as floor and
        // ceiling.
        angles.x -= 90;
        quad[2].localEulerAngles = angles;
        quad[3].localScale = new Vector3(transform.localScale.x, transform.localScale.z, 1);
        position = quad[3].localPosition;
        position.y += transform.localScale.y / 2;
        quad[3].localPosition = position;
        angles = quad[3].localEulerAngles;
        angles.x -= 270;
        quad[3].localEulerAngles = angles;
        quad[4].localScale = new Vector3(transform.localScale.y, transform.localScale.z, 1);
        position = quad[4].localPosition;
        position.x += transform.localScale.x / 2;
        quad[4].localPosition = position;
        angles = quad[4].localEulerAngles;
        // Turning by 90 degrees about y, then by 90 about z, stands the quad on the x side, with
        // its 2 by 6 size running along y and z.
        angles.y -= 90;
        quad[4].localEulerAngles = angles;
        angles = quad[4].localEulerAngles;
        angles.z -= 90;
        quad[4].localEulerAngles = angles;
        quad[5].localScale = new Vector3(transform.localScale.y, transform.localScale.z, 1);
        position = quad[5].localPosition;
        position.x -= transform.localScale.x / 2;
        quad[5].localPosition = position;
        angles = quad[5].localEulerAngles;
        angles.y -= 90;
        quad[5].localEulerAngles = angles;
        angles = quad[5].localEulerAngles;
        angles.z -= 90;
        quad[5].localEulerAngles = angles;

        for (int i = 0; i < quad.Length; i++)
        {
            Destroy(quad[i].gameObject.GetComponent<MeshCollider>());
            quad[i].gameObject.AddComponent<BoxCollider>();
            Destroy(quad[i].GetComponent<MeshRenderer>());
            // Parenting keeps each quad's world size, so the wall sizes stay fixed.
            quad[i].parent = transform;
        }
        transform.rotation = savedRotation;
        // The solid collider is removed so that only the six walls collide.
        Destroy(GetComponent<Collider>());
    }
}
