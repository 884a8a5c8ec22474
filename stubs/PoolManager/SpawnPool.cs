// Stand-in for PathologicalGames' SpawnPool and PrefabPool: real pooling. A PrefabPool keeps the
// instances of one prefab, spawned (active) and despawned (inactive, parked under the pool);
// Spawn reuses a despawned one or instantiates a new one, within limitAmount when
// limitInstances is set (with limitFIFO the oldest spawned one is taken back, else Spawn gives
// null). Despawned instances above cullAbove are destroyed cullDelay seconds later, at most
// cullMaxPerPass at a time (0 = no cap), when cullDespawned is set. Preloading is immediate.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
    public class SpawnPool : MonoBehaviour
    {
        public string poolName = "";
        public bool logMessages = false;
        public List<PrefabPool> _perPrefabPoolOptions = new List<PrefabPool>();

        /// <summary>Prefab pools by prefab name.</summary>
        public readonly Dictionary<string, PrefabPool> prefabPools = new Dictionary<string, PrefabPool>();

        /// <summary>Prefabs by name.</summary>
        public readonly Dictionary<string, Transform> prefabs = new Dictionary<string, Transform>();

        void Awake()
        {
            if (string.IsNullOrEmpty(poolName))
            {
                poolName = gameObject.name.Replace("Pool", "");
            }
            PoolManager.Pools.Add(this);
        }

        void OnDestroy()
        {
            PoolManager.Pools.Remove(this);
        }

        /// <summary>Adds the prefab pool and preloads it; for one already here, tops its instances up to preloadAmount.</summary>
        public void CreatePrefabPool(PrefabPool prefabPool)
        {
            string name = prefabPool.prefab.name;
            if (!prefabPools.ContainsKey(name))
            {
                prefabPool.spawnPool = this;
                prefabPools.Add(name, prefabPool);
                prefabs.Add(name, prefabPool.prefab);
            }
            prefabPool.Preload();
            Log("prefab pool " + name + ": " + prefabPool.despawned.Count + " ready");
        }

        /// <summary>The prefab pool of the prefab of that name, or null.</summary>
        public PrefabPool GetPrefabPool(string prefabName)
        {
            PrefabPool pool;
            return prefabPools.TryGetValue(prefabName, out pool) ? pool : null;
        }

        /// <summary>An instance of the named prefab, active; null when none may be made.</summary>
        public Transform Spawn(string prefabName)
        {
            PrefabPool pool = GetPrefabPool(prefabName);
            if (pool == null)
            {
                Debug.LogError("SpawnPool " + poolName + ": no prefab pool for " + prefabName);
                return null;
            }
            Transform inst = pool.Spawn();
            if (inst != null)
            {
                Log("spawned " + inst.name);
            }
            return inst;
        }

        /// <summary>Takes the instance back: inactive, under the given parent.</summary>
        public void Despawn(Transform instance, Transform parent)
        {
            foreach (PrefabPool pool in prefabPools.Values)
            {
                if (pool.spawned.Contains(instance))
                {
                    pool.Despawn(instance, parent);
                    Log("despawned " + instance.name);
                    if (pool.cullDespawned && pool.Count > pool.cullAbove && !pool.culling)
                    {
                        pool.culling = true;
                        StartCoroutine(Cull(pool));
                    }
                    return;
                }
            }
            Debug.LogError("SpawnPool " + poolName + ": " + instance.name + " was not spawned by this pool");
        }

        public void DespawnAll()
        {
            foreach (PrefabPool pool in prefabPools.Values)
            {
                foreach (Transform inst in pool.spawned.ToArray())
                {
                    pool.Despawn(inst, transform);
                }
            }
        }

        public bool IsSpawned(Transform instance)
        {
            foreach (PrefabPool pool in prefabPools.Values)
            {
                if (pool.spawned.Contains(instance))
                {
                    return true;
                }
            }
            return false;
        }

        private IEnumerator Cull(PrefabPool pool)
        {
            while (pool.Count > pool.cullAbove && pool.despawned.Count > 0)
            {
                yield return new WaitForSeconds(pool.cullDelay);
                int n = 0;
                while (pool.Count > pool.cullAbove && pool.despawned.Count > 0 && (pool.cullMaxPerPass <= 0 || n < pool.cullMaxPerPass))
                {
                    Transform inst = pool.despawned[0];
                    pool.despawned.RemoveAt(0);
                    Destroy(inst.gameObject);
                    n++;
                }
            }
            pool.culling = false;
        }

        private void Log(string message)
        {
            if (logMessages)
            {
                Debug.Log("SpawnPool " + poolName + ": " + message);
            }
        }
    }

    public class PrefabPool
    {
        public Transform prefab;
        public int preloadAmount = 1;
        public bool preloadTime = false;
        public int preloadFrames = 2;
        public float preloadDelay = 0f;
        public bool limitInstances = false;
        public int limitAmount = 100;
        public bool limitFIFO = false;
        public bool cullDespawned = false;
        public int cullAbove = 50;
        public int cullDelay = 60;
        public int cullMaxPerPass = 5;
        public bool _logMessages = false;

        public readonly List<Transform> spawned = new List<Transform>();
        public readonly List<Transform> despawned = new List<Transform>();

        internal SpawnPool spawnPool;
        internal bool culling;
        private int made;

        public PrefabPool(Transform prefab)
        {
            this.prefab = prefab;
        }

        internal int Count { get { return spawned.Count + despawned.Count; } }

        internal void Preload()
        {
            while (Count < preloadAmount && (!limitInstances || Count < limitAmount))
            {
                Transform inst = Make();
                inst.gameObject.SetActive(false);
                despawned.Add(inst);
            }
        }

        internal Transform Spawn()
        {
            Transform inst;
            if (despawned.Count > 0)
            {
                inst = despawned[0];
                despawned.RemoveAt(0);
            }
            else if (!limitInstances || Count < limitAmount)
            {
                inst = Make();
            }
            else if (limitFIFO && spawned.Count > 0)
            {
                inst = spawned[0];
                spawned.RemoveAt(0);
            }
            else
            {
                return null;
            }
            spawned.Add(inst);
            inst.gameObject.SetActive(true);
            return inst;
        }

        internal void Despawn(Transform inst, Transform parent)
        {
            spawned.Remove(inst);
            despawned.Add(inst);
            inst.gameObject.SetActive(false);
            inst.SetParent(parent);
        }

        /// <summary>A new instance under the pool, named after the prefab and a number ("Enemy001").</summary>
        private Transform Make()
        {
            Transform inst = (Transform)Object.Instantiate(prefab);
            inst.name = prefab.name + (++made).ToString("000");
            inst.SetParent(spawnPool.transform);
            return inst;
        }
    }
}
