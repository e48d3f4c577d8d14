using UnityEngine;

public partial class Objet
{
    /// <summary>
    /// On supprime sa physique: the inverse of Eject. The Rigidbody goes (Eject adds one back)
    /// and the colliders of the item and its children are switched off, so a carried or worn
    /// item neither falls nor collides.
    /// </summary>
    public virtual void DisablePhysic()
    {
        if (GetComponent(typeof(Rigidbody)))
            Destroy(GetComponent(typeof(Rigidbody)));
        rigidB = null;
        cCollider = (Collider) GetComponent(typeof(Collider));
        if ((bool) cCollider)
            cCollider.enabled = false;
        foreach (Transform child in transform)
        {
            // Eject leaves the Explosion and FeuMeche children alone, so they are left alone here.
            if (child.name != "Explosion" && child.name != "FeuMeche" && child.GetComponent(typeof(Collider)))
                ((Collider) child.GetComponent(typeof(Collider))).enabled = false;
        }
    }
}
