// Stand-in for UnityEngine.Random: a seeded, deterministic pseudo-random generator.
using System;

namespace UnityEngine
{
    public sealed class Random
    {
        static int s_Seed;
        static System.Random s_Rng = new System.Random(0);

        public static int seed
        {
            get { return s_Seed; }
            set { InitState(value); }
        }
        public static void InitState(int seed)
        {
            s_Seed = seed;
            s_Rng = new System.Random(seed);
        }

        /// <summary>A float in [0, 1], both ends included.</summary>
        public static float value { get { return (float)(s_Rng.Next(0, 16777217) / 16777216.0); } }

        /// <summary>Float range: min and max both included.</summary>
        public static float Range(float min, float max) { return min + (max - min) * value; }
        /// <summary>Int range: min included, max excluded (returns min when max &lt;= min).</summary>
        public static int Range(int min, int max)
        {
            if (max <= min) return min;
            return min + (int)(s_Rng.NextDouble() * ((long)max - min));
        }

        public static Vector3 insideUnitSphere
        {
            get
            {
                while (true)
                {
                    Vector3 v = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f));
                    if (v.sqrMagnitude <= 1f) return v;
                }
            }
        }
        public static Vector2 insideUnitCircle
        {
            get
            {
                while (true)
                {
                    Vector2 v = new Vector2(Range(-1f, 1f), Range(-1f, 1f));
                    if (v.sqrMagnitude <= 1f) return v;
                }
            }
        }
    }
}
