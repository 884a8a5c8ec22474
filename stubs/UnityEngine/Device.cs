// Stand-in for Unity's device facts: Screen (a fixed 1280x720 landscape screen), SystemInfo (this
// machine's processor and memory, a mid-range mobile GPU's limits) and Handheld (vibration is
// only counted).
using System;
using System.Runtime.InteropServices;

namespace UnityEngine
{
    /// <summary>
    /// Device facts are either fixed values or read from the running machine through .NET, and a
    /// vibration request only raises an internal count.
    /// </summary>
    public enum DeviceType { Unknown = 0, Handheld = 1, Console = 2, Desktop = 3 }
    public enum NPOTSupport { None = 0, Restricted = 1, Full = 2 }

    public static class Screen
    {
        /// <summary>
        /// This stays 1280 unless code inside the assembly sets it, while the engine reports the
        /// real display.
        /// </summary>
        public static int width { get; internal set; } = 1280;
        public static int height { get; internal set; } = 720;
    }

    public static class SystemInfo
    {
        public static string deviceModel { get { return "Headless " + RuntimeInformation.OSDescription; } }
        public static string deviceName { get { return Environment.MachineName; } }
        public static DeviceType deviceType { get { return DeviceType.Handheld; } }
        public static string processorType { get { return RuntimeInformation.ProcessArchitecture.ToString(); } }
        public static int processorCount { get { return Environment.ProcessorCount; } }
        public static int systemMemorySize { get { return (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024)); } }
        public static string graphicsDeviceVersion { get { return "OpenGL ES 3.0 (headless, no drawing)"; } }
        public static int graphicsMemorySize { get { return 512; } }
        public static int graphicsShaderLevel { get { return 35; } }
        public static int maxTextureSize { get { return 4096; } }
        public static NPOTSupport npotSupport { get { return NPOTSupport.Full; } }
        public static int supportedRenderTargetCount { get { return 4; } }
        public static bool supports3DTextures { get { return true; } }
        public static bool supportsAccelerometer { get { return true; } }
        public static bool supportsComputeShaders { get { return false; } }
        public static bool supportsGyroscope { get { return false; } }
        public static bool supportsImageEffects { get { return true; } }
        public static bool supportsInstancing { get { return false; } }
        public static bool supportsRenderTextures { get { return true; } }
        public static bool supportsRenderToCubemap { get { return true; } }
        public static bool supportsShadows { get { return true; } }
        public static bool supportsSparseTextures { get { return false; } }
        public static int supportsStencil { get { return 1; } }
    }

    public static class Handheld
    {
        /// <summary>How many times the game asked to vibrate.</summary>
        internal static int VibrateCount;
        public static void Vibrate() { VibrateCount++; }
    }
}
