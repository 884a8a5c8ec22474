/// <summary>
/// The object a HitZone passes its hits to: the first one found on the zone or above it.
/// </summary>
public interface IHitZoneOwner
{
    void OnProjectileHit(Projectile projectile, HitZone zone);

    void OnExplosionHit(ExplosionImpulse explosion);
}
