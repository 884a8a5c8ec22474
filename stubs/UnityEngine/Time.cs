// Stand-in for UnityEngine.Time: deterministic clocks. Each Headless.Step() is one frame of exactly
// 1/60 s; the real-time clocks advance by the same amount, unscaled.
namespace UnityEngine
{
    public class Time
    {
        internal const float FrameSeconds = 1f / 60f;

        static float s_TimeScale = 1f;
        static bool s_InFixedUpdate;

        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float deltaTime { get { return s_InFixedUpdate ? fixedDeltaTime : FrameSeconds * s_TimeScale; } }
        public static float unscaledDeltaTime { get { return FrameSeconds; } }
        public static float fixedTime { get; private set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float realtimeSinceStartup { get { return unscaledTime; } }
        public static int frameCount { get; private set; }
        public static float timeSinceLevelLoad { get { return time - s_LevelLoadTime; } }
        public static float timeScale
        {
            get { return s_TimeScale; }
            set { s_TimeScale = value < 0f ? 0f : value; }
        }

        static float s_LevelLoadTime;

        // ---- driver side (Headless, scene loading) ----
        internal static void Reset()
        {
            time = 0f;
            unscaledTime = 0f;
            fixedTime = 0f;
            fixedDeltaTime = 0.02f;
            frameCount = 0;
            s_TimeScale = 1f;
            s_LevelLoadTime = 0f;
        }
        internal static void BeginFrame()
        {
            frameCount++;
            time += FrameSeconds * s_TimeScale;
            unscaledTime += FrameSeconds;
        }
        /// <summary>True when one more fixed step fits into the frame; advances fixedTime.</summary>
        internal static bool NextFixedStep()
        {
            if (fixedDeltaTime <= 0f || fixedTime + fixedDeltaTime > time + 1E-6f) return false;
            fixedTime += fixedDeltaTime;
            return true;
        }
        internal static bool InFixedUpdate { set { s_InFixedUpdate = value; } }
        /// <summary>Called by scene loading: timeSinceLevelLoad starts again from 0.</summary>
        internal static void MarkLevelLoad() { s_LevelLoadTime = time; }
    }
}
