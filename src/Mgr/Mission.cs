/*
 * Holds the scene's explosion cache behind a static Instance. Awake publishes the instance and
 * seeds Unity's random generator, Start initializes the cache, and OnDestroy clears the cache and
 * drops it.
 */
using UnityEngine;

namespace Mgr
{
    public class Mission : MonoBehaviour
    {
        public static Mission Instance;

        public ExplosionCache ExplosionCache = new ExplosionCache();

        protected void Awake()
        {
            Instance = this;
            // The seed is the current second, 0 to 59, so only 60 different sequences can come out
            // of it.
            UnityEngine.Random.seed = (int)System.DateTime.Now.Second;
        }

        protected void Start()
        {
            //explosions
            ExplosionCache.Init();
        }

        protected void OnDestroy()
        {
            ExplosionCache.Clear();
            ExplosionCache = null;
        }

        void OnApplicationFocus(bool focus)
        {

        }

        void OnApplicationPause(bool focus)
        {

        }
    }
}
