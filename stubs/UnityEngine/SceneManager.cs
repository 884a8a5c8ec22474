// Stand-in for UnityEngine.SceneManagement (SceneManager, Scene, LoadSceneMode).
//
// Scenes are text files in the AssetText format, one root object per unindented line:
//   Assets/Scenes/<Name>.txt
// The build order is the list file Assets/Scenes/BuildSettings.txt: one scene name a line
// (blank lines and # comments skipped); a scene's build index is its position there.
// A scene that is not in the list can still be loaded by name, from Assets/Scenes/<Name>.txt or
// from a "scene Name" section of a loaded asset bundle; its build index is -1.
//
// LoadScene and LoadSceneAsync load at the start of the next frame, as the player does: every
// root object not kept with DontDestroyOnLoad is destroyed, the scene's objects are built (Awake,
// OnEnable), then OnLevelWasLoaded(buildIndex) goes to every live behaviour.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single = 0, Additive = 1 }

    public struct Scene
    {
        internal string m_Name;
        internal int m_BuildIndex;
        internal bool m_Loaded;

        public string name { get { return m_Name; } }
        public int buildIndex { get { return m_BuildIndex; } }
        public bool isLoaded { get { return m_Loaded; } }
        public string path { get { return m_Name == null ? "" : "Assets/Scenes/" + m_Name + ".txt"; } }
        public bool IsValid() { return m_Name != null; }
        public GameObject[] GetRootGameObjects() { return m_Loaded ? Headless.Roots.ToArray() : new GameObject[0]; }
    }

    public static class SceneManager
    {
        static Scene s_Active;
        static readonly List<KeyValuePair<string, AsyncOperation>> s_Pending = new List<KeyValuePair<string, AsyncOperation>>();

        static string Folder { get { return Application.dataPath + "/Scenes"; } }

        /// <summary>The scene names of the build list, in order.</summary>
        static List<string> BuildList()
        {
            var list = new List<string>();
            string file = Folder + "/BuildSettings.txt";
            if (!File.Exists(file)) return list;
            foreach (string raw in File.ReadAllLines(file))
            {
                string s = raw.Trim();
                if (s.Length > 0 && s[0] != '#') list.Add(s);
            }
            return list;
        }

        public static int sceneCount { get { return s_Active.m_Loaded ? 1 : 0; } }
        public static int sceneCountInBuildSettings { get { return BuildList().Count; } }

        public static Scene GetActiveScene() { return s_Active; }

        public static void LoadScene(int sceneBuildIndex) { LoadSceneAsync(sceneBuildIndex); }
        public static void LoadScene(string sceneName) { LoadSceneAsync(sceneName); }
        public static void LoadScene(string sceneName, LoadSceneMode mode) { LoadSceneAsync(sceneName); }
        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode) { LoadSceneAsync(sceneBuildIndex); }

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            List<string> list = BuildList();
            if (sceneBuildIndex < 0 || sceneBuildIndex >= list.Count)
            {
                Debug.LogError("Scene with build index " + sceneBuildIndex + " couldn't be loaded because it is not in the build list");
                return null;
            }
            return LoadSceneAsync(list[sceneBuildIndex]);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            var op = new AsyncOperation();
            s_Pending.Add(new KeyValuePair<string, AsyncOperation>(sceneName, op));
            return op;
        }

        internal static void DropPending() { s_Pending.Clear(); }

        /// <summary>Frame loop, before the frame's scripts: carries out the loads asked for since the last frame.</summary>
        internal static void RunPending()
        {
            if (s_Pending.Count == 0) return;
            var due = s_Pending.ToArray();
            s_Pending.Clear();
            foreach (var next in due)
            {
                try { Load(next.Key); }
                catch (FormatException e) { Debug.LogException(e); }
                next.Value.CompleteNow();
            }
        }

        static void Load(string sceneName)
        {
            List<string> build = BuildList();
            int index = -1;
            for (int i = 0; i < build.Count; i++)
                if (string.Equals(build[i], sceneName, StringComparison.OrdinalIgnoreCase)) { index = i; sceneName = build[i]; break; }

            List<AssetText.Line> lines = null;
            string where = Folder + "/" + sceneName + ".txt";
            if (File.Exists(where)) lines = AssetText.Lines(File.ReadAllText(where));
            else
            {
                foreach (AssetBundle b in AssetBundle.s_Loaded)
                    if (b != null && b.m_Scenes.TryGetValue(sceneName, out lines)) { where = b.name + ": scene " + sceneName; break; }
            }
            if (lines == null)
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
                return;
            }

            Headless.UnloadScene();
            List<Object> roots = AssetText.Build(lines, where, null);
            s_Active = new Scene { m_Name = sceneName, m_BuildIndex = index, m_Loaded = true };
            Time.MarkLevelLoad();
            foreach (Object o in roots) ((GameObject)o).PlaceInScene();
            foreach (GameObject go in Object.FindObjectsOfType<GameObject>())
                go.SendMessage("OnLevelWasLoaded", index, SendMessageOptions.DontRequireReceiver);
        }
    }
}
