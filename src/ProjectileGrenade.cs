using UnityEngine;

/// <summary>
/// A thrown grenade (ProjectileType.Mgl): it flies as a Projectile and bursts once where its
/// flight ends, on what it strikes or at the end of its range. The burst is the ExplosionImpulse
/// on the same object, dealt for the thrower: the gun's firePower to every fighter within its
/// impactRange.
/// </summary>
public class ProjectileGrenade : Projectile
{
    private bool burst;

    public override void ProjectileInit(Vector3 pos, Vector3 dir, InitSettings inSettings)
    {
        base.ProjectileInit(pos, dir, inSettings);
        burst = false;
    }

    public override void ProjectileUpdate()
    {
        base.ProjectileUpdate();
        if (burst || !IsFinished())
            return;

        burst = true;
        ExplosionImpulse explosion = GetComponent<ExplosionImpulse>();
        explosion.Agent = Agent;
        explosion.WeaponID = WeaponID;
        explosion.BaseDamage = (float)Gundata.curAttr.firePower;
        explosion.Radius = (float)Gundata.curAttr.impactRange;
        explosion.ApplyDamage();
        explosion.PlaySounder();
    }
}
