using UnityEngine;

/// <summary>
/// A shot in flight. ProjectileManager spawns it (ProjectileInit) and calls ProjectileUpdate each
/// frame until IsFinished. Each update moves it along its direction at its speed (or leaves the
/// move to a launch path, see LaunchingStation) and casts a ray from its last position to its new
/// one; the first HitZone or scene collider on that ray, other than the shooter's own, takes the
/// hit and ends the flight. A hit the zone's owner refuses (IgnoreThisHit, a friend) lets the shot
/// fly on. It also ends past MaxDistance.
/// </summary>
public class Projectile : MonoBehaviour
{
    /// <summary>
    /// Copied into each projectile: the gun, the shooter and the shot's buff.
    /// </summary>
    public struct InitSettings
    {
        public GunData gunData;
        public Agent agent;
        public Transform ignoreTransform;
        public float Impulse;
        public float Speed;
        public int BuffId;
    }

    public float Speed = 150f;
    public float MaxDistance = 200f;

    protected InitSettings Settings;

    public ProjectileType Type { get; set; }
    public int BuffID { get; set; }
    public int ItemID;
    public Vector3 HitPosition { get; set; }
    public bool IgnoreThisHit { get; set; }
    public bool RicochetThisHit { get; set; }
    public bool SpawnHitEffects { get; set; }

    /// <summary>
    /// The crit multiplier rolled at launch: the gun's critDamage with chance curAttr.crit, else 1
    /// (always 1 for a beam, which keeps its own ProjectileInit).
    /// </summary>
    public float CritDamage { get; private set; } = 1f;

    public Agent Agent { get { return Settings.agent; } }
    public GunData Gundata { get { return Settings.gunData; } }
    public float Impulse { get { return Settings.Impulse; } }
    public int WeaponID { get { return Settings.gunData != null ? (int)Settings.gunData.WeaponID : 0; } }

    private Vector3 lastPosition;
    private Vector3 direction;
    private float travelled;
    private bool finished;
    private bool launched;

    public virtual void ProjectileInit(Vector3 pos, Vector3 dir, InitSettings inSettings)
    {
        Settings = inSettings;
        BuffID = inSettings.BuffId;
        transform.position = pos;
        transform.forward = dir;
        lastPosition = pos;
        direction = dir;
        travelled = 0f;
        finished = false;
        launched = false;
        IgnoreThisHit = false;
        RicochetThisHit = false;

        CritDamage = 1f;
        if (Settings.gunData != null && Random.value < (float)Settings.gunData.curAttr.crit)
        {
            CritDamage = Mathf.Max(1f, (float)Settings.gunData.curAttr.critDamage);
        }
    }

    public virtual void ProjectileUpdate()
    {
        bool onPath = OnLaunchPath();
        Vector3 newPosition;
        if (onPath || launched)
        {
            newPosition = transform.position;
        }
        else
        {
            float speed = Settings.Speed > 0f ? Settings.Speed : Speed;
            newPosition = lastPosition + direction * speed * Time.deltaTime;
            transform.position = newPosition;
        }

        Vector3 step = newPosition - lastPosition;
        float length = step.magnitude;
        if (length > 0f)
        {
            transform.forward = step;
            PerformHit(lastPosition, step / length, length);
            travelled += length;
        }
        lastPosition = newPosition;

        // A shot on a launch path ends when the path ends.
        if (travelled >= MaxDistance || (launched && !onPath))
        {
            finished = true;
        }
        launched = onPath;
    }

    private bool OnLaunchPath()
    {
        foreach (MonoBehaviour mb in GetComponents<MonoBehaviour>())
        {
            ILaunching launch = mb as ILaunching;
            if (launch != null && launch.IsLaunching())
            {
                return true;
            }
        }
        return false;
    }

    private void PerformHit(Vector3 from, Vector3 dir, float length)
    {
        RaycastHit[] hits = Physics.RaycastAll(from, dir, length, ObjectLayerMask.ProjectileMask);
        if (hits.Length > 1)
        {
            System.Array.Sort<RaycastHit>(hits, new CompareRaycastHit());
        }

        for (int i = 0; i < hits.Length && !finished; i++)
        {
            RaycastHit hit = hits[i];
            if (hit.transform == Settings.ignoreTransform)
            {
                continue;
            }

            HitZone zone = hit.transform.GetComponent<HitZone>();
            if (zone != null && zone.OwnerTransform != null && zone.OwnerTransform == Settings.ignoreTransform)
            {
                continue;
            }
            if (zone == null && hit.collider.isTrigger)
            {
                continue;
            }

            HitPosition = hit.point;
            SpawnHitEffects = true;
            if (zone != null)
            {
                zone.OnProjectileHit(this);
                if (IgnoreThisHit)
                {
                    IgnoreThisHit = false;
                    continue;
                }
            }

            if (SpawnHitEffects)
            {
                PlayHitSound(hit.transform.gameObject.layer);
                CombatEffectsManager.Instance.PlayHitEffect(hit.transform.gameObject, hit.point, hit.normal, Type, Agent != null && Agent.IsOwner);
            }
            transform.position = hit.point;
            finished = true;
        }
    }

    /// <summary>
    /// True for a zone whose owner is a living agent that is not the shooter's friend, or a zone
    /// whose owner is not an agent.
    /// </summary>
    protected bool ValidateHitAgainstEnemy(HitZone zone)
    {
        Agent target = zone.HitZoneOwner as Agent;
        if (target == null)
        {
            return zone.HitZoneOwner != null;
        }
        if (!target.IsAlive)
        {
            return false;
        }
        return Settings.agent == null || !target.IsFriend(Settings.agent);
    }

    protected void PlayHitSound(int layer)
    {
        if (ProjectileManager.Instance != null)
        {
            ProjectileManager.Instance.PlayHitSound(layer, HitPosition, Type);
        }
    }

    public virtual bool IsFinished()
    {
        return finished || !gameObject.activeSelf;
    }

    /// <summary>
    /// Forgets the shot before the projectile goes back to the pool.
    /// </summary>
    public virtual void Clear()
    {
        foreach (MonoBehaviour mb in GetComponents<MonoBehaviour>())
        {
            ILaunching launch = mb as ILaunching;
            if (launch != null)
            {
                launch.Stop();
            }
        }
        Settings = new InitSettings();
        BuffID = 0;
        finished = false;
        travelled = 0f;
    }
}
