/*
 * When firing, switches to the Mgl projectile type with a 0.5 s flash; its Update resets the
 * countdown to 0.5 whenever it hides the muzzle.
 */
using UnityEngine;

public class WeaponMGL : WeaponBase
{
    public override void Fire(Vector3 fromPos, Vector3 direction)
    {
        defaultSplashTime = 0.5f;
        ProjType = ProjectileType.Mgl;
        base.Fire(fromPos, direction);
    }

    protected override void Update()
    {
        splashTime -= Time.deltaTime;

        if (splashTime <= 0 && muzzle && muzzle.activeSelf)
        {
            splashTime = 0.5f;
            muzzle.SetActive(false);
        }

        base.Update();
    }
}
