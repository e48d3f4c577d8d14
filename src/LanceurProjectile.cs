/*
 * Spawns a projectile at the launcher and pushes it off sideways. The projectile is set to the
 * World faction, made lethal, and given this launcher's damage. ProjectileV2 is set up when
 * present, and otherwise Projectile is.
 */
using System;
using UnityEngine;

[Serializable]
public class LanceurProjectile : MonoBehaviour
{
    public Transform projectileToInst;
    public int damages;
    public float forceLaunched;
    public Transform playerTr;

    public LanceurProjectile()
    {
        this.damages = 5;
        this.forceLaunched = 500;
    }

    public virtual void Shoot()
    {
        Transform go = UnityEngine.Object.Instantiate<Transform>(projectileToInst, transform.position, Quaternion.identity).transform;
        // Adding 90 degrees makes the projectile's forward the launcher's right. With the launcher
        // at a yaw of 0, the projectile faces world +x.
        var yaw = transform.eulerAngles.y + 90;
        var angles = go.eulerAngles;
        angles.y = yaw;
        go.eulerAngles = angles;
        // The projectile starts 0.1 units ahead of the launcher along its new forward.
        go.position = (go.position + go.forward * 0.1f);
        go.GetComponent<Rigidbody>().AddForce(go.forward * forceLaunched);
        Projectile sProjectile = go.GetComponent<Projectile>();
        ProjectileV2 sProjectileV2 = go.GetComponent<ProjectileV2>();

        // ProjectileV2 takes priority, so only one of the two is set up.
        if (sProjectileV2)
        {
            sProjectileV2.faction = Faction.World;
            sProjectileV2.damages = damages;
            sProjectileV2.lethal = true;
            sProjectileV2.GetLanceur(transform);
        }
        else if (sProjectile)
        {
            sProjectile.faction = Faction.World;
            sProjectile.fixedDamages = damages;
            sProjectile.lethal = true;
            sProjectile.lanceur = transform;
        }
    }
}
