/*
 * Unity component that, on Awake, fills the "PreLoad" spawn pool with one instance of every player
 * and gun prefab found under Resources, deactivates those instances, and opens the picture asset
 * of every gun GunMgr lists. The pool must be fetched first because both prefab steps add to it.
 * The opened asset handles are kept in preLoadList and disposed in OnDestroy.
 */
using UnityEngine;
using System.Collections.Generic;
using PathologicalGames;

public class ComponentPreLoad : MonoBehaviour
{
    //preload pool
    SpawnPool preLoadPool;

    List<AssetFile> preLoadList;

	void Awake () 
    {
        // The pool is looked up by name, so a spawn pool named "PreLoad" must already be
        // registered with PoolManager when this component wakes.
        preLoadPool = PoolManager.Pools["PreLoad"];

        // preload role
        PreLoadRole();

        // preload weapon
        PreLoadGun();

        // preload ui
        PreLoadUI();

	}

    /// <summary>
    /// preload role
    /// </summary>
    void PreLoadRole()
    {
        Transform[] playerPrefabs = Resources.LoadAll<Transform>("Prefabs/Actor/Player");

        foreach (Transform p in playerPrefabs)
        {
			// Each prefab gets its own pool with one instance made at once (preloadTime false), no
			// instance limit, and culling of despawned instances above one.
			PrefabPool playerPrefabPool = new PrefabPool(p);
			playerPrefabPool.preloadAmount = 1;
			playerPrefabPool.preloadTime = false;
			playerPrefabPool.preloadFrames = 0;
			playerPrefabPool.preloadDelay = 0f;
			playerPrefabPool.limitInstances = false;
			playerPrefabPool.limitAmount = 0;
			playerPrefabPool.limitFIFO = false;
			playerPrefabPool.cullDespawned = true;
			playerPrefabPool.cullAbove = 1;
			playerPrefabPool.cullDelay = 0;
			playerPrefabPool.cullMaxPerPass = 0;
			playerPrefabPool._logMessages = false;
			
			preLoadPool._perPrefabPoolOptions.Add (playerPrefabPool);
			preLoadPool.CreatePrefabPool (playerPrefabPool);
        }

        // This walks every prefab pool in the spawn pool, not just the new ones, and deactivates
        // each despawned instance.
        foreach (KeyValuePair<string, PrefabPool> playerPrefab in preLoadPool.prefabPools)
        {
            for (int i = 0; i < playerPrefab.Value.despawned.Count; i++)
            {
                playerPrefab.Value.despawned[i].gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// preload gun
    /// </summary>
    void PreLoadGun()
    {
        Transform[] weaponPrefabs = Resources.LoadAll<Transform>("Prefabs/Gun");

        foreach (Transform p in weaponPrefabs)
        {
			PrefabPool weaponPrefabPool = new PrefabPool(p);
			weaponPrefabPool.preloadAmount = 1;
			weaponPrefabPool.preloadTime = false;
			weaponPrefabPool.preloadFrames = 0;
			weaponPrefabPool.preloadDelay = 0f;
			weaponPrefabPool.limitInstances = false;
			weaponPrefabPool.limitAmount = 0;
			weaponPrefabPool.limitFIFO = false;
			weaponPrefabPool.cullDespawned = true;
			weaponPrefabPool.cullAbove = 1;
			weaponPrefabPool.cullDelay = 0;
			weaponPrefabPool.cullMaxPerPass = 0;
			weaponPrefabPool._logMessages = false;
			
			preLoadPool._perPrefabPoolOptions.Add (weaponPrefabPool);
			preLoadPool.CreatePrefabPool (weaponPrefabPool);
        }

        // Because the loop covers the whole spawn pool, the player instances from PreLoadRole are
        // deactivated again here.
        foreach (KeyValuePair<string, PrefabPool> weaponPrefab in preLoadPool.prefabPools)
        {
            for (int i = 0; i < weaponPrefab.Value.despawned.Count; i++)
            {
                weaponPrefab.Value.despawned[i].gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// preload ui
    /// </summary>
    void PreLoadUI()
    {
        preLoadList = new List<AssetFile>();

        List<WeaponConfig> weaponConfigList = GunMgr.Instance.GetAllGunByType();

        for (int i = 0; i < weaponConfigList.Count; i++)
        {
            // Each handle is kept in the list so OnDestroy can dispose it.
            preLoadList.Add(AssetFileMgr.Instance.Open(weaponConfigList[i].weaponPic, null));
        }
    }

    void OnDestroy()
    {
        // Disposes every handle opened in PreLoadUI, then empties the list.
        for (int i = 0; i < preLoadList.Count; i++)
        {
            preLoadList[i].Dispose();
        }

        preLoadList.Clear();
    }
   
}
