using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Damage dealt around a point: ApplyDamage hits every HitZone owner whose zone lies within Radius
/// of this object, once each, except the Agent that caused it. The damage is BaseDamage, and the
/// push points away from the centre with a strength of ImpulseRate × BaseDamage. Subclasses set
/// Agent, oDamage and BaseDamage and decide when to call ApplyDamage.
/// </summary>
public class ExplosionImpulse : MonoBehaviour
{
    public float Radius = 3f;
    public float BaseDamage = 10f;
    public float ImpulseRate = 0.1f;
    public AudioClip Sound;

    public Agent Agent;
    public DamageWayType oDamage = DamageWayType.Explosion;
    public int WeaponID;
    public int BuffID;

    public float Damage { get; private set; }
    public Vector3 HitPosition { get; private set; }
    public Vector3 Impulse { get; private set; }

    private AudioSource audioSource;

    protected virtual void Awake()
    {
        audioSource = GetComponent<AudioSource>();
    }

    public void ApplyDamage()
    {
        Vector3 center = transform.position;
        HashSet<IHitZoneOwner> done = new HashSet<IHitZoneOwner>();
        HitZone[] zones = FindObjectsOfType<HitZone>();
        for (int i = 0; i < zones.Length; i++)
        {
            HitZone zone = zones[i];
            if (zone.HitZoneOwner == null || (object)zone.HitZoneOwner == (object)Agent
                || Vector3.Distance(zone.transform.position, center) > Radius)
            {
                continue;
            }
            if (!done.Add(zone.HitZoneOwner))
            {
                continue;
            }

            Vector3 dir = zone.transform.position - center;
            dir.y = 0f;
            HitPosition = zone.transform.position;
            Damage = BaseDamage;
            Impulse = (dir == Vector3.zero ? Vector3.zero : dir.normalized) * BaseDamage * ImpulseRate;
            zone.OnExplosionHit(this);
        }
    }

    public void PlaySounder()
    {
        if (audioSource != null && Sound != null && CVar.GetSafeCvar("EnableSound", true).Boolean)
        {
            audioSource.PlayOneShot(Sound);
        }
    }
}
