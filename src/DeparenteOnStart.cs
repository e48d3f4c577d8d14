/*
 * Detaches this object from its parent on wake, optionally prefixing the parent's name, then
 * removes this component.
 */
using System;
using UnityEngine;

[Serializable]
public class DeparenteOnStart : MonoBehaviour
{
    public bool appendParentName;

    public DeparenteOnStart()
    { }

    public virtual void Awake()
    {
        if (appendParentName)
            this.name = transform.parent.name + this.name;
        transform.parent = null;
        UnityEngine.Object.Destroy(this);
    }
}
