/*
 * Links a collider's Transform to the object that takes hits on it. Awake finds the nearest
 * IHitZoneOwner up the hierarchy and registers this zone in a static table keyed by Transform.
 * Find uses that table to map a hit Transform back to its HitZone. Projectile and explosion hits
 * are then passed on to the owner, and a projectile hit also carries this zone.
 */
using UnityEngine;
using System.Collections.Generic;

public class HitZone : MonoBehaviour
{
    public BodyPart HitBodyPart;
    public float DamageModifier = 1.0f;
    public float DefenseModifier = 1.0f;

    /// <summary>
    /// Shared by all HitZones. A later zone on the same Transform replaces the earlier entry, and
    /// OnDestroy removes the entry for this Transform.
    /// </summary>
    private static Dictionary<Transform, HitZone> dict = new Dictionary<Transform, HitZone>();

    public IHitZoneOwner HitZoneOwner { get; protected set; }
    public Transform OwnerTransform { get; protected set; }

    void Awake()
    {
        OwnerTransform = null;

        HitZoneOwner = UnGfx.GetFirstComponentUpward<IHitZoneOwner>(gameObject);

        if (HitZoneOwner != null)
        {
            var ownerAgent = HitZoneOwner as Agent;
            if (ownerAgent != null)
            {
                // OwnerTransform stays null when the owner is not an Agent.
                OwnerTransform = ownerAgent.Transform;
            }
        }

        HitZone hz = null;

        if (dict.TryGetValue(transform, out hz))
        {
            dict[transform] = this;
        }
        else
        {
            dict.Add(transform, this);
        }
    }

    void OnDestroy()
    {
        dict.Remove(transform);
    }

    /// <summary>
    /// Virtual, so a subclass can handle a projectile hit in its own way.
    /// </summary>
    public virtual void OnProjectileHit(Projectile projectile)
    {
        if (HitZoneOwner != null)
        {
            HitZoneOwner.OnProjectileHit(projectile, this);
        }
    }

    public void OnExplosionHit(ExplosionImpulse explosion)
    {
        if (HitZoneOwner != null)
        {
            HitZoneOwner.OnExplosionHit(explosion);
        }
    }

    public static HitZone Find(Transform node)
    {
        HitZone result = null;

        if (dict.TryGetValue(node, out result)) return result;
        return null;
    }
}
