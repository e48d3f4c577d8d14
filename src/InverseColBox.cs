using System;
using UnityEngine;

[Serializable]
public class InverseColBox : MonoBehaviour
{
    [ContextMenu("CreateCube")]
    public virtual void Awake()
    {
        // Builds six quads, one per face of this object's scaled box, then swaps their colliders
        // so the box collides from the inside.
        Transform[] quad = new Transform[6];
        Quaternion savedRotation = transform.rotation;
        transform.rotation = Quaternion.identity;
        for (int i = 0; i < quad.Length; i++)
        {
            // Each quad starts unparented at this object's position, so localPosition here is in
            // world space until the parent is set below.
            quad[i] = GameObject.CreatePrimitive(PrimitiveType.Quad).transform;
            quad[i].position = transform.position;
            quad[i].name = "Quad_" + i;
        }
        // Front and back faces span x by y; each is offset by half the z scale, e.g. scale z 4
        // puts them at -2 and +2.
        quad[0].localScale = new Vector3(transform.localScale.x, transform.localScale.y, 1);
        var temp = quad[0].localPosition.z - transform.localScale.z / 2;
        var temp2 = quad[0].localPosition;
        temp2.z = temp;
        quad[0].localPosition = temp2;
        quad[1].localScale = new Vector3(transform.localScale.x, transform.localScale.y, 1);
        var temp3 = quad[1].localPosition.z + transform.localScale.z / 2;
        var temp4 = quad[1].localPosition;
        temp4.z = temp3;
        quad[1].localPosition = temp4;
        // Bottom and top span x by z and are tilted about x, -90 for the bottom and -270 for the
        // top, so each faces the other.
        quad[2].localScale = new Vector3(transform.localScale.x, transform.localScale.z, 1);
        var temp5 = quad[2].localPosition.y - transform.localScale.y / 2;
        var temp6 = quad[2].localPosition;
        temp6.y = temp5;
        quad[2].localPosition = temp6;
        var temp7 = quad[2].localEulerAngles.x - 90;
        var temp8 = quad[2].localEulerAngles;
        temp8.x = temp7;
        quad[2].localEulerAngles = temp8;
        quad[3].localScale = new Vector3(transform.localScale.x, transform.localScale.z, 1);
        var temp9 = quad[3].localPosition.y + transform.localScale.y / 2;
        var temp10 = quad[3].localPosition;
        temp10.y = temp9;
        quad[3].localPosition = temp10;
        var temp11 = quad[3].localEulerAngles.x - 270;
        var temp12 = quad[3].localEulerAngles;
        temp12.x = temp11;
        quad[3].localEulerAngles = temp12;
        // Side faces span y by z and are turned about y then z by -90 degrees each.
        quad[4].localScale = new Vector3(transform.localScale.y, transform.localScale.z, 1);
        var temp13 = quad[4].localPosition.x + transform.localScale.x / 2;
        var temp14 = quad[4].localPosition;
        temp14.x = temp13;
        quad[4].localPosition = temp14;
        var temp15 = quad[4].localEulerAngles.y - 90;
        var temp16 = quad[4].localEulerAngles;
        temp16.y = temp15;
        quad[4].localEulerAngles = temp16;
        var temp17 = quad[4].localEulerAngles.z - 90;
        var temp18 = quad[4].localEulerAngles;
        temp18.z = temp17;
        quad[4].localEulerAngles = temp18;
        quad[5].localScale = new Vector3(transform.localScale.y, transform.localScale.z, 1);
        var temp19 = quad[5].localPosition.x - transform.localScale.x / 2;
        var temp20 = quad[5].localPosition;
        temp20.x = temp19;
        quad[5].localPosition = temp20;
        var temp21 = quad[5].localEulerAngles.y - 90;
        var temp22 = quad[5].localEulerAngles;
        temp22.y = temp21;
        quad[5].localEulerAngles = temp22;
        var temp23 = quad[5].localEulerAngles.z - 90;
        var temp24 = quad[5].localEulerAngles;
        temp24.z = temp23;
        quad[5].localEulerAngles = temp24;

        for (int i = 0; i < quad.Length; i++)
        {
            // Destroy is deferred to the end of the frame, so the mesh collider and new box
            // collider coexist briefly.
            Destroy(quad[i].gameObject.GetComponent<MeshCollider>());
            quad[i].gameObject.AddComponent<BoxCollider>();
            Destroy(quad[i].GetComponent<MeshRenderer>());
            // Parenting happens last, after positions were set in world space; Unity keeps the
            // world pose when reparenting.
            quad[i].parent = transform;
        }
        transform.rotation = savedRotation;
        // Removes this object's own collider so only the inner faces block movement.
        Destroy(GetComponent<Collider>());
    }
}
