/*
 * Keeps a list of reusable 16 KB MemoryStreams guarded by one lock. Each Init call appends
 * MAX_POOL_SIZE entries. Acquire hands out the first free stream and marks it busy, and Release
 * marks it free again after seeking it back to the start.
 */
using System.IO;
using System.Collections.Generic;

namespace Net
{
	public class MemoryStreamPool
	{
        public static int MAX_POOL_SIZE = 32;

        private class MemoryStreamObject
        {
            public MemoryStream stream;
            public bool free;
            public MemoryStreamObject()
            {
                stream = new MemoryStream(16 * 1024);
                free = true;
            }
        }

        private static object plock = new object();
        private static List<MemoryStreamObject> pool = new List<MemoryStreamObject>();

        public static void Init()
        {
            lock (plock)
            {
                for (int i = 0; i < MAX_POOL_SIZE; i++)
                {
                    pool.Add(new MemoryStreamObject());
                }
            }
        }

        /// <summary>
        /// Returns null when every stream is busy or Init has not run; the pool never grows here.
        /// </summary>
        public static MemoryStream AcquireMemoryStream()
        {
            MemoryStream ret = null;
            lock (plock)
            {
                for (int i = 0; i < pool.Count; i++)
                {
                    if (pool[i].free)
                    {
                        ret = pool[i].stream;
                        pool[i].free = false;
                        break;
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// Streams are matched by reference, so a stream that did not come from this pool is
        /// ignored. Only the position is reset; the length is left as it is.
        /// </summary>
        public static void ReleaseMemoryStream(MemoryStream stream)
        {
            if (stream == null)
                return;
            lock (plock)
            {
                for (int i = 0; i < pool.Count; i++)
                {
                    if (pool[i].stream == stream)
                    {
                        pool[i].stream.Seek(0, SeekOrigin.Begin);
                        pool[i].free = true;
                        break;
                    }
                }
            }
        }
	}
}
