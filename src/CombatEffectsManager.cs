using UnityEngine;

/// <summary>
/// Spawns the hit and death effects: "Effects/Hit" + projectile type (e.g. Effects/HitBullet) at a
/// hit, turned along the surface normal, and a named effect under Effects/ at a death. Each lives
/// EffectTime seconds. A missing prefab plays nothing.
/// </summary>
public class CombatEffectsManager
{
    private const float EffectTime = 2f;

    private static CombatEffectsManager instance;
    private ExplosionCache ownCache = new ExplosionCache();

    public static CombatEffectsManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new CombatEffectsManager();
            }
            return instance;
        }
    }

    private ExplosionCache Cache
    {
        get
        {
            if (Mgr.Mission.Instance != null && Mgr.Mission.Instance.ExplosionCache != null)
            {
                return Mgr.Mission.Instance.ExplosionCache;
            }
            return ownCache;
        }
    }

    public void PlayHitEffect(GameObject hitObject, Vector3 pos, Vector3 normal, ProjectileType type, bool byOwner)
    {
        Spawn("Effects/Hit" + type, pos, normal);
    }

    public void PlayDeathEffect(string effectName, Vector3 pos, Vector3 dir)
    {
        if (string.IsNullOrEmpty(effectName))
        {
            return;
        }
        Spawn("Effects/" + effectName, pos, dir);
    }

    private void Spawn(string path, Vector3 pos, Vector3 dir)
    {
        GameObject prefab = Cache.Get(path);
        if (prefab == null)
        {
            return;
        }

        Quaternion rotation = dir == Vector3.zero ? Quaternion.identity : Quaternion.LookRotation(dir);
        GameObject go = Object.Instantiate(prefab, pos, rotation) as GameObject;
        Object.Destroy(go, EffectTime);
    }
}
