// Stand-in for UnityEngine.Application (and RuntimePlatform, SystemLanguage, NetworkReachability):
// the Android player's paths and facts, set by Headless.Init. dataPath is the Assets folder,
// streamingAssetsPath is Assets/StreamingAssets, persistentDataPath the folder the caller chose.
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXEditor = 0,
        OSXPlayer = 1,
        WindowsPlayer = 2,
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13,
        LinuxEditor = 16,
        WebGLPlayer = 17
    }

    public enum SystemLanguage
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch,
        English, Estonian, Faroese, Finnish, French, German, Greek, Hebrew, Hugarian, Icelandic,
        Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian, Norwegian, Polish, Portuguese,
        Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish,
        Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown,
        Hungarian = Hugarian
    }

    public enum NetworkReachability
    {
        NotReachable = 0,
        ReachableViaCarrierDataNetwork = 1,
        ReachableViaLocalAreaNetwork = 2
    }

    public class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        /// <summary>Raised for every Debug.Log* line.</summary>
        public static event LogCallback logMessageReceived;

        public static string dataPath { get; private set; } = "Assets";
        public static string streamingAssetsPath { get { return dataPath + "/StreamingAssets"; } }
        public static string persistentDataPath { get; private set; } = Path.Combine(Path.GetTempPath(), "headless-persistent");
        public static string temporaryCachePath { get { return persistentDataPath + "/cache"; } }

        /// <summary>
        /// These report an Android phone player whatever machine runs the code (isEditor always
        /// false, isMobilePlatform always true), where Unity reports the platform it actually runs
        /// on.
        /// </summary>
        public static bool isEditor { get { return false; } }
        public static bool isPlaying { get { return true; } }
        public static bool isMobilePlatform { get { return true; } }
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        /// <summary>
        /// Both can be set here; in Unity systemLanguage and internetReachability are read-only and
        /// come from the device.
        /// </summary>
        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static int targetFrameRate { get; set; } = -1;
        public static string unityVersion { get { return "2017.4.0f1"; } }

        /// <summary>Asks the player to stop: Headless.QuitRequested turns true; the player program then calls Headless.Quit().</summary>
        public static void Quit() { Headless.QuitRequested = true; }

        internal static void SetPaths(string assetsPath, string persistentPath)
        {
            dataPath = Path.GetFullPath(assetsPath).Replace('\\', '/').TrimEnd('/');
            persistentDataPath = Path.GetFullPath(persistentPath).Replace('\\', '/').TrimEnd('/');
            Directory.CreateDirectory(persistentDataPath);
        }

        internal static void RaiseLog(string condition, string stackTrace, LogType type)
        {
            LogCallback handler = logMessageReceived;
            if (handler != null) handler(condition, stackTrace, type);
        }
    }
}
