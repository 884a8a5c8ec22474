// Stand-in for PathologicalGames' PoolManager: the registry of SpawnPools by name. A SpawnPool
// registers itself in its Awake (a scene or prefab may hold one) and leaves when destroyed.
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
    public static class PoolManager
    {
        public static readonly SpawnPoolsDict Pools = new SpawnPoolsDict();
    }

    public class SpawnPoolsDict
    {
        private readonly Dictionary<string, SpawnPool> pools = new Dictionary<string, SpawnPool>();

        /// <summary>Throws KeyNotFoundException when no live pool of that name is registered.</summary>
        public SpawnPool this[string key]
        {
            get
            {
                DropDestroyed();
                return pools[key];
            }
        }

        /// <summary>Pools destroyed without OnDestroy (the engine's world reset) leave the registry.</summary>
        private void DropDestroyed()
        {
            foreach (var kv in new List<KeyValuePair<string, SpawnPool>>(pools))
            {
                if (kv.Value == null) pools.Remove(kv.Key);
            }
        }

        /// <summary>A new GameObject "<name>Pool" holding a SpawnPool of that name.</summary>
        public SpawnPool Create(string poolName)
        {
            var go = new GameObject(poolName + "Pool");
            var pool = go.AddComponent<SpawnPool>();
            pool.poolName = poolName;
            Add(pool);
            return pool;
        }

        /// <summary>Destroys the pool's GameObject, with every instance under it.</summary>
        public bool Destroy(string poolName)
        {
            SpawnPool pool;
            DropDestroyed();
            if (!pools.TryGetValue(poolName, out pool))
            {
                return false;
            }
            pools.Remove(poolName);
            Object.Destroy(pool.gameObject);
            return true;
        }

        internal void Add(SpawnPool pool)
        {
            pools[pool.poolName] = pool;
        }

        internal void Remove(SpawnPool pool)
        {
            SpawnPool registered;
            if (pools.TryGetValue(pool.poolName, out registered) && registered == pool)
            {
                pools.Remove(pool.poolName);
            }
        }
    }
}
