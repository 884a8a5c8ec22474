/*
 * Pools instances of one particle prefab for reuse. Init fills a queue of inactive copies under a
 * parent, and Play takes one from the queue, places it and starts its emitters. The owner's
 * per-frame Update call returns finished instances to the queue. When the queue is empty, Play
 * either grows the pool or takes back the oldest active instance.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class CombatEffect
{
    public class CacheData
    {
        public GameObject gameObject;
        public ParticleSystem[] emitters;
        public Transform transform;
        ~CacheData()
        {
            gameObject = null;
            emitters = null;
            transform = null;
        }
    }

    public GameObject prefab;
    Transform root;

    Queue<CacheData> cache = new Queue<CacheData>();
    List<CacheData> inUse = new List<CacheData>();

    ~CombatEffect()
    {
        cache.Clear();
        inUse.Clear();
        prefab = null;
    }

    /// <summary>
    /// Can be called again to grow the pool; each call stores parent as the root for later copies,
    /// and a null prefab adds nothing.
    /// </summary>
    public void Init(Transform parent, int count)
    {
        root = parent;
        if (prefab == null)
            return;
        for (int i = 0; i < count; ++i )
        {
            CacheData data = new CacheData();
            data.gameObject = (GameObject)GameObject.Instantiate(prefab);
            data.emitters = data.gameObject.GetComponentsInChildren<ParticleSystem>();
            data.transform = data.gameObject.transform;
            data.transform.parent = root;
            cache.Enqueue(data);
            data.gameObject.SetActive(false);
        }
    }

    public void Update()
    {
        // Walks backwards so RemoveAt does not shift entries not yet visited. The flag is set when
        // any emitter is still playing or has live particles, and only instances where every
        // emitter is idle and empty are deactivated and queued.
        for (int i = inUse.Count - 1; i >= 0; i-- )
        {
            CacheData target = inUse[i];
            bool remove = false;
            for (int j = 0; j < target.emitters.Length; j++)
            {
                if (target.emitters[j].isPlaying || target.emitters[j].particleCount != 0)
                {
                    remove = true;
                }
            }

            if (!remove)
            {
                cache.Enqueue(inUse[i]);
                inUse.RemoveAt(i);
                target.gameObject.SetActive(false);
            }
        }
    }

    public void Play(Vector3 pos, Vector3 dir, int cacheSum = 2)
    {
        // The pool grows by cacheSum (default 2) only when nothing is active. Otherwise the oldest
        // active instance, at index 0, is stopped including its child systems and reused at once.
        if (cache.Count == 0)
        {
            // 这表示原有的特效数目太少, 应该增加√成
            if (inUse.Count == 0)
            {
                Init(root, cacheSum);
            }
            else
            {
                // 先做一个特效的强制停止和回收
                CacheData store = inUse[0];

                for (int j = 0; j < store.emitters.Length; j++)
                {
                    store.emitters[j].Stop(true);
                } 
                cache.Enqueue(inUse[0]);
                inUse.RemoveAt(0);
            }
        }
        CacheData data = cache.Dequeue();
        inUse.Add(data);
        data.gameObject.SetActive(true);
        data.transform.position = pos;
        Quaternion rot = Quaternion.identity;
        // A zero direction keeps the identity rotation, because a look rotation needs a non-zero
        // forward vector.
        if (dir.magnitude > 0)
            rot.SetLookRotation(dir, Vector3.up);
        data.transform.rotation = rot;

        for (int i = 0; i < data.emitters.Length; i++)
        {
            data.emitters[i].Play();
        }
    }
}
