/*
 * Pools projectiles per ProjectileType and plays their impact sounds through one shared
 * AudioSource. A spawn takes a pooled instance, or instantiates the prefab at that type's index,
 * then parents, activates and initialises it and adds it to the active list. Update ticks
 * unfinished projectiles. FixedUpdate returns finished ones to the pool through CollectProjectile.
 * Hit sounds pick a random clip by surface layer and are skipped beyond 30 units from the camera.
 * Awake must run before any caller uses Instance.
 */
using UnityEngine;
using System.Collections.Generic;
using LuaInterface;

public class ProjectileManager : MonoBehaviour {
	[System.Serializable]
	public class SoundInfo
	{
		public AudioClip[] defaultHits = new AudioClip[0];
		public AudioClip[] metalHits = new AudioClip[0];
		public AudioClip[] waterHits = new AudioClip[0];
		
		/// <summary>
		/// Random.Range with ints excludes the upper bound, so three clips give index 0, 1 or 2. An
		/// empty array yields null, which callers skip.
		/// </summary>
		public AudioClip HitDefault
		{
			get
			{
				if (defaultHits.Length == 0) { return null; }
				return defaultHits[UnityEngine.Random.Range(0, defaultHits.Length)];
			}
		}
		
		public AudioClip HitMetal
		{
			get
			{
				if (metalHits.Length == 0) { return null; }
				return metalHits[UnityEngine.Random.Range(0, metalHits.Length)];
			}
		}
		
		public AudioClip HitWater
		{
			get
			{
				if (waterHits.Length == 0) { return null; }
				return waterHits[UnityEngine.Random.Range(0, waterHits.Length)];
			}
		}
	}

	public static ProjectileManager Instance = null;  // It is the unique single SINGLETON,
	private AudioSource audioSource = null;
	private Transform audioTransform = null;
	public ProjectileManager.SoundInfo projectileSounds = new ProjectileManager.SoundInfo();
    public ProjectileManager.SoundInfo grenadeSounds = new ProjectileManager.SoundInfo();
	private CVar playSound;
	
    /// <summary>
    /// Indexed by (int)ProjectileType, so a type value of 11 or more goes past the array.
    /// </summary>
    public GameObject[] prefabs = new GameObject[11];
	
	/// <summary>
	/// Inactive, reusable projectiles keyed by (int)ProjectileType, created on first use per type.
	/// </summary>
	private Dictionary<int, List<Projectile>> CacheOfProjectiles = new Dictionary<int, List<Projectile>>();
	private List<Projectile> activeProjectiles = new List<Projectile>();
	void Awake()
	{
		// The singleton
		Instance = this;

		GameObject go = new GameObject("ProjectilesAudio", typeof(AudioSource));
		audioSource = go.GetComponent<AudioSource>();
		audioSource.playOnAwake = false;
		audioSource.minDistance = 1.0f;
        audioSource.maxDistance = 30.0f;
		audioSource.rolloffMode = AudioRolloffMode.Linear;
		audioTransform = audioSource.transform;

		playSound = CVar.GetSafeCvar("EnableSound", true);
    }

    void OnDestroy()
    {
        projectileSounds = null;
        grenadeSounds = null;
        audioSource = null;
        audioTransform = null;
        activeProjectiles.Clear();
        StopAllCoroutines();
    }
	void Update () {
		// Nothing is ticked while time is paused.
		if ( Time.deltaTime <= 0 ) { return; }
		for (int i = 0; i < activeProjectiles.Count; ++i)
		{
		  Projectile proj = activeProjectiles[i] ;
		  if (proj.IsFinished() == false)
		  {
			   proj.ProjectileUpdate();
		  }			
		} // end for loop
	}

	void FixedUpdate()
	{
		// Walking backwards keeps RemoveAt from shifting entries not yet visited.
		for (int i= activeProjectiles.Count -1 ; i >= 0 ; --i)
		{
			if (activeProjectiles[i].IsFinished())
			{
				CollectProjectile(activeProjectiles[i]);
				activeProjectiles.RemoveAt(i);
			}
		}
	}
	
	/// <summary>
	/// Only tops the pool up: with count 5 and 2 cached, 3 are made, and with count at or below the
	/// cache size none are.
	/// </summary>
	public void PreCacheProjectile(ProjectileType type, int count)
	{
		List<Projectile> cache = null;
		int id = (int)type;
		Object parent = prefabs[id];
		if (!CacheOfProjectiles.TryGetValue(id, out cache))
		{
			cache = new List<Projectile>();
			CacheOfProjectiles.Add(id, cache);
		}
		
		// cache.Count grows inside the loop, so the number to add is taken once before it.
		int toAdd = count - cache.Count;
		for (int i = 0; i < toAdd; i++)
		{
			GameObject go = Instantiate(parent) as GameObject;
			Projectile pj = go.GetComponent<Projectile>();
			go.SetActive(false);
			cache.Add(pj);
		}
	}
	
	public void ForceSpawnProjectile( ProjectileType inProjeType, Vector3 inPos, Vector3 inDir ,
	                                 Projectile.InitSettings inSettings, ref Projectile projectile)
	{
		int id = (int)inProjeType;
		List<Projectile> cache = null;
		Projectile pj = null;
		if (!CacheOfProjectiles.TryGetValue(id, out cache))
		{
			cache = new List<Projectile>();
			CacheOfProjectiles.Add(id, cache);
		}
		
		// An empty pool falls back to a fresh instance. Otherwise the first cached one is reused.
		if (cache.Count == 0)
		{
			Object parent = prefabs[id];
			GameObject go = Instantiate(parent) as GameObject;
			pj = go.GetComponent<Projectile>();
		}
		else
		{
			pj = cache[0];
			cache.RemoveAt(0);
		}

		// Null when the prefab has no Projectile component.
		if (pj == null)
		{
			Debugger.LogError("ProjectileFactory: Can't create projectile for type " + inProjeType);
			return;
		}
		
		pj.transform.parent = transform;
		pj.gameObject.SetActive(true);
		pj.Type = inProjeType;
		// Type and active state are set before init, and the direction is normalised first.
		pj.ProjectileInit(inPos, inDir.normalized, inSettings);
		
		activeProjectiles.Add(pj);
		projectile = pj;
	}
	
	public void SpawnProjectile( ProjectileType inProjeType, Vector3 inPos, Vector3 inDir , Projectile.InitSettings inSettings)
	{
		// Only shots from proxy agents are culled, when the line from the muzzle to the far clip
		// distance lies outside the camera frustum. Other shots always spawn.
		if(inSettings.agent != null && inSettings.agent.IsProxy)
		{
			Frustum frustum = new Frustum();
			frustum.SetupCamera (GameCamera.Instance.MainCamera, 100f);
			
			if(frustum.LineInFrustumFast(inPos, inPos + inDir * GameCamera.Instance.MainCamera.farClipPlane) == Frustum.Location.Outside)
			{
				return;
			}
			
		}
		Projectile spawnedProjectile = null;
		ForceSpawnProjectile( inProjeType, inPos, inDir, inSettings, ref spawnedProjectile);
	}
	
	/// <summary>
	/// Does not touch activeProjectiles, which FixedUpdate removes it from.
	/// </summary>
	public void CollectProjectile(Projectile projectile)
	{
		if (projectile == null) {
			Debugger.LogError("ProjectileFactory: sombody is trying return null object to cache");
			return;
		}
		int id = (int)projectile.Type;
		projectile.Clear();
		projectile.gameObject.SetActive(false);
		// Vector3.down * -1000 is (0, 1000, 0), so the parked object sits 1000 units up.
		projectile.transform.position = Vector3.down * -1000;  // don't interact with others
		List<Projectile> cache = null;
		if (!CacheOfProjectiles.TryGetValue(id, out cache))
		{
			cache = new List<Projectile>();
			CacheOfProjectiles.Add(id, cache);
		}
		cache.Add(projectile);
	}

	public void PlaySound(AudioClip clip, Vector3 pos)
	{
		// Compares squared distances: the limit is 30 * 30 = 900, so a hit 31 units away (961) is
		// silent.
		if ((audioSource.maxDistance * audioSource.maxDistance) < Vector3.SqrMagnitude(pos - GameCamera.Instance.CameraPosition))
		{
			return;
		}
		
		// The single source is moved to each sound's position, and PlayOneShot lets clips overlap.
		audioTransform.position = pos;
		audioSource.PlayOneShot(clip);
	}

    public void PlayGrenadeHitSound(int layer, Vector3 pos)
    {
        AudioClip clip = null;
        if (layer == ObjectLayer.PhysicsWater)
        {
            clip = grenadeSounds.HitWater;
        }
        else if (layer == ObjectLayer.PhysicsMetal)
        {
			clip = grenadeSounds.HitMetal;
        }
        else
        {
			clip = grenadeSounds.HitDefault;
        }

        if (clip != null)
        {
            PlaySound(clip, pos);
        }
    }

    public void PlayHitSound(int layer, Vector3 pos, ProjectileType inProjType)
    {
        if (!playSound.Boolean)
        {
            return;
        }

        AudioClip clip = null;
        // Plasma hits never play a sound.
        if (inProjType == ProjectileType.Plasma)
            return;

        if (layer == ObjectLayer.PhysicsWater)
        {
            clip = projectileSounds.HitWater;
        }
        else if (layer == ObjectLayer.PhysicsMetal)
        {
            clip = projectileSounds.HitMetal;
        }
        else
        {
            clip = projectileSounds.HitDefault;
        }

        if (clip != null)
        {
            PlaySound(clip, pos);
        }
    }

	// Compatible
    public void PlayHitSound(int layer, Vector3 pos)
    {
        if (!playSound.Boolean)
        {
            return;
        }

        AudioClip clip = null;
        if (layer == ObjectLayer.PhysicsWater)
        {
            clip = projectileSounds.HitWater;
        }
        else if (layer == ObjectLayer.PhysicsMetal)
        {
            clip = projectileSounds.HitMetal;
        }
        else
        {
            clip = projectileSounds.HitDefault;
        }

        if (clip != null)
        {
            PlaySound(clip, pos);
        }
    }
}
