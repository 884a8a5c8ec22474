/*
 * Launcher with two firing modes. Flame, Laser and Boss1Laser act as continuous beams: every Fire
 * call refreshes one reused projectile, while ammo, sound and the enemy alert are charged once per
 * fireTime through the firing window. Other types go through the base Fire. Every spawned
 * projectile is then launched according to launchType: a parabola, rigidbody physics, or a curve
 * through a raised midpoint.
 */
using UnityEngine;

public class WeaponLauncher : WeaponBase
{
    public enum LaunchType
    {
        RealPhysic = 0,
        VirtualPhysic,
        CurvePath,
        OnlyDir,
    }

    Projectile projector = null;

    [SerializeField]
    int weaponId = 0;
    /// <summary>
    /// Backed by serialized fields, so the values Initialize writes through these setters land in
    /// inspector-visible fields.
    /// </summary>
    public override int WeaponID
    {
        get { return weaponId; }
        protected set { weaponId = value; }
    }

    [SerializeField]
    int weaponLv = 0;
    public override int WeaponLv
    {
        get { return weaponLv; }
        protected set { weaponLv = value; }
    }

    [SerializeField]
    LaunchType launchType = LaunchType.VirtualPhysic;

    public override void Fire(Vector3 fromPos, Vector3 direction, Vector3 desiredTargetPos)
    {
        if (ProjType == ProjectileType.Flame
            || ProjType == ProjectileType.Laser
            || ProjType == ProjectileType.Boss1Laser)
        {
            if (!IsProxy)
            {
                if (this.ClipAmmo == 0 || this.IsBusy() == true)
                {
                    return;
                }
            }

            if ((null != shells))
            {
                shells.Play();
            }

            // IsFiring stays true for fireTime after each charge, so a beam fired every frame
            // costs one round and one sound per interval; with fireTime 0.1, one second of beam
            // uses 10 rounds.
            if (!IsFiring())
            {
                bulletIndex++;
                bulletIndex %= 10000;

                int stepSize = (int)InitProjSettings.gunData.curAttr.buffStepSize;
                if (bulletIndex % stepSize == 0)
                {
                    InitProjSettings.BuffId = (int)InitProjSettings.gunData.curAttr.buffId;
                }
                else
                {
                    InitProjSettings.BuffId = 0;
                }

                #region ammo set
                {
                    ammoInClip--;

                    InitProjSettings.gunData.AmmoInClip = ammoInClip;
                    InitProjSettings.gunData.MaxAmmoInClip = MaxAmmoInClip;
                }
                #endregion

                PlaySoundFire();

                if (null != GameZone.Instance && Owner.IsOwner == true)
                {
                    //向敌人发送他们被攻击了的事实,可能的攻击者范围为10m
                    GameZone.Instance.SendFactToEnemies(Owner, Owner, EventTypes.EnemyFire, 30.0f, 10.0f);
                }

                // SetBusy(0) never extends the busy window, so the beam keeps spawning between
                // charges.
                SetBusy(0f);
                SetFiring(fireTime);
            }

            if (this.Owner.IsOwner == true && Owner.AgentType == AgentType.Human)
            {
                // For a controlled human agent, the beam follows the desired rotation on the
                // blackboard instead of the passed direction.
                direction = Owner.BlackBoard.Desires.Rotation * Vector3.forward;
            }

            {
                SpawnProjectile(fromPos, direction, desiredTargetPos);
            }



            if (null != muzzle)
            {
                muzzle.SetActive(true);
            }

            splashTime = 0.1f;
        }
        else
        {
            base.Fire(fromPos, direction, desiredTargetPos);
        }
    }

    protected override void SpawnProjectile(Vector3 fromPos, Vector3 direction, Vector3 desiredTargetPos)
    {
        InitProjSettings.agent = Owner;
        InitProjSettings.ignoreTransform = Owner.Transform;
        if (ProjType == ProjectileType.Flame
            || ProjType == ProjectileType.Laser
            || ProjType == ProjectileType.Boss1Laser)
        {
            // Reuses the live beam, re-initialized at the new origin and direction; a new one is
            // spawned into projector only when none exists or the previous one has finished.
            if (null == projector || projector.IsFinished())
            {
                ProjectileManager.Instance.ForceSpawnProjectile(ProjType, fromPos, direction, InitProjSettings, ref projector);
            }
            else
            {
                projector.ProjectileInit(fromPos, direction, InitProjSettings);
            }

            if (ProjType == ProjectileType.Boss1Laser)
            {
                projector.SpawnHitEffects = true;
            }
        }
        else
        {
            // Non-beam shots always spawn a new projectile, and projector then refers to the
            // latest one; no spread cone is applied here.
            ProjectileManager.Instance.ForceSpawnProjectile(ProjType, fromPos, direction, InitProjSettings, ref projector);
        }

        if (projector)
        {
            // This also applies to beam types; OnlyDir has no case, so the projectile stays as
            // spawned.
            switch (launchType)
            {
                case LaunchType.VirtualPhysic:
                    {
                        Rigidbody rigidbody = projector.GetComponent<Rigidbody>();
                        if (null != rigidbody)
                        {
                            rigidbody.isKinematic = true;
                        }

                        LaunchingStation.ParabolaLaunchByDirection(projector.gameObject, direction, InitProjSettings.Speed, true);
                    }
                    break;

                case LaunchType.RealPhysic:
                    {
                        Rigidbody rigidbody = projector.GetComponent<Rigidbody>();
                        // Velocity follows the weapon's forward axis, not the direction argument.
                        rigidbody.velocity = transform.forward * InitProjSettings.Speed;
                        rigidbody.SetDensity(1.5f);
                        rigidbody.WakeUp();
                        rigidbody.useGravity = true;
                        rigidbody.isKinematic = false;
                    }
                    break;

                case LaunchType.CurvePath:
                    {
                        // The apex sits halfway between origin and target, raised 30 units: from
                        // (0,0,0) to (20,0,0) it is (10,30,0).
                        Vector3 middlePos = (fromPos + desiredTargetPos) / 2 + Vector3.up * 30;

                        LaunchingStation.CurveLaunchByMiddle(projector.gameObject, desiredTargetPos, middlePos, InitProjSettings.Speed, true);
                    }
                    break;
            }
        }
    }
}
