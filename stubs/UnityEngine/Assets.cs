// Stand-in for Unity's asset loading: Resources, ResourceRequest, AsyncOperation, TextAsset,
// AssetBundle, AssetBundleManifest and Caching. Everything is read from the Assets folder
// (Application.dataPath) in the text format of AssetText.cs:
//   Resources.Load("X/Y")  reads Assets/Resources/X/Y.<ext>: .prefab and .asset files are parsed
//                          (a GameObject tree or a standalone "+ Type" object), any other file is a
//                          TextAsset (its text and bytes). The loaded object is cached: each Load of
//                          a path returns the same asset.
//   AssetBundle            a bundle file holding "asset Name" and "scene Name" sections; assets are
//                          built on first LoadAsset and kept until Unload(true).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    /// <summary>A load that completes on a later frame; a coroutine can yield it.</summary>
    public class AsyncOperation : YieldInstruction
    {
        internal int m_DoneFrame = int.MaxValue;
        internal float m_Progress;

        public bool isDone { get { return Time.frameCount >= m_DoneFrame; } }
        public float progress { get { return isDone ? 1f : m_Progress; } }
        public int priority { get; set; }
        public bool allowSceneActivation { get; set; } = true;

        internal override bool KeepWaiting { get { return !isDone; } }

        /// <summary>Done from the next frame on.</summary>
        internal void CompleteNextFrame() { m_DoneFrame = Time.frameCount + 1; }
        internal void CompleteNow() { m_DoneFrame = Time.frameCount; }
    }

    public class ResourceRequest : AsyncOperation
    {
        internal Object m_Asset;
        public Object asset { get { return isDone ? m_Asset : null; } }
    }

    public class TextAsset : Object
    {
        byte[] m_Bytes = new byte[0];
        public TextAsset() { }
        public TextAsset(string text) { this.text = text; }
        public string text
        {
            get { return Encoding.UTF8.GetString(m_Bytes); }
            internal set { m_Bytes = Encoding.UTF8.GetBytes(value ?? ""); }
        }
        public byte[] bytes { get { return m_Bytes; } internal set { m_Bytes = value ?? new byte[0]; } }
        public override string ToString() { return text; }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> s_Cache = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);

        static string Root { get { return Application.dataPath + "/Resources"; } }

        /// <summary>Files in dir whose name without extension is name (case-insensitive).</summary>
        internal static List<string> Match(string dir, string name)
        {
            var list = new List<string>();
            if (!Directory.Exists(dir)) return list;
            foreach (string f in Directory.GetFiles(dir))
            {
                if (f.EndsWith(".meta")) continue;
                if (string.Equals(Path.GetFileNameWithoutExtension(f), name, StringComparison.OrdinalIgnoreCase)) list.Add(f);
            }
            list.Sort(StringComparer.Ordinal);
            return list;
        }

        /// <summary>Resolves "a/b" folder by folder, case-insensitively as Unity does.</summary>
        static string Dir(string relDir)
        {
            string dir = Root;
            if (string.IsNullOrEmpty(relDir)) return dir;
            foreach (string part in relDir.Split('/'))
            {
                if (part.Length == 0) continue;
                string next = Path.Combine(dir, part);
                if (!Directory.Exists(next) && Directory.Exists(dir))
                    foreach (string d in Directory.GetDirectories(dir))
                        if (string.Equals(Path.GetFileName(d), part, StringComparison.OrdinalIgnoreCase)) { next = d; break; }
                dir = next;
            }
            return dir;
        }

        /// <summary>Reads one file as an asset (cached by full path).</summary>
        internal static Object LoadFile(string file)
        {
            Object o;
            if (s_Cache.TryGetValue(file, out o) && o != null) return o;
            string ext = Path.GetExtension(file).ToLowerInvariant();
            if (ext == ".prefab" || ext == ".asset")
            {
                List<Object> built = AssetText.Build(AssetText.Lines(File.ReadAllText(file)), file, null);
                o = built.Count > 0 ? built[0] : null;
                if (o != null && !(o is GameObject) && string.IsNullOrEmpty(o.name)) o.name = Path.GetFileNameWithoutExtension(file);
            }
            else
            {
                TextAsset t = new TextAsset();
                t.bytes = File.ReadAllBytes(file);
                t.name = Path.GetFileNameWithoutExtension(file);
                o = t;
            }
            s_Cache[file] = o;
            return o;
        }

        /// <summary>The object as the asked type: a component type asked of a prefab gives the root's component.</summary>
        internal static Object As(Object o, Type type)
        {
            if (o == null) return null;
            if (type.IsInstanceOfType(o)) return o;
            GameObject go = o as GameObject;
            if (go != null && typeof(Component).IsAssignableFrom(type)) return go.GetComponent(type);
            return null;
        }

        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
        public static Object Load(string path, Type systemTypeInstance)
        {
            path = path.Replace('\\', '/');
            int slash = path.LastIndexOf('/');
            string dir = Dir(slash < 0 ? "" : path.Substring(0, slash));
            foreach (string f in Match(dir, path.Substring(slash + 1)))
            {
                Object o = As(LoadFile(f), systemTypeInstance);
                if (o != null) return o;
            }
            return null;
        }

        public static Object[] LoadAll(string path) { return LoadAll(path, typeof(Object)); }
        public static T[] LoadAll<T>(string path) where T : Object
        {
            Object[] all = LoadAll(path, typeof(T));
            T[] r = new T[all.Length];
            for (int i = 0; i < all.Length; i++) r[i] = (T)all[i];
            return r;
        }
        /// <summary>Every asset of the type in the folder and its subfolders (or the one file at path).</summary>
        public static Object[] LoadAll(string path, Type systemTypeInstance)
        {
            var result = new List<Object>();
            string dir = Dir(path.Replace('\\', '/'));
            if (Directory.Exists(dir))
            {
                string[] files = Directory.GetFiles(dir, "*", SearchOption.AllDirectories);
                Array.Sort(files, StringComparer.Ordinal);
                foreach (string f in files)
                {
                    if (f.EndsWith(".meta")) continue;
                    Object o = As(LoadFile(f), systemTypeInstance);
                    if (o != null) result.Add(o);
                }
            }
            else
            {
                Object o = Load(path, systemTypeInstance);
                if (o != null) result.Add(o);
            }
            return result.ToArray();
        }

        public static ResourceRequest LoadAsync(string path) { return LoadAsync(path, typeof(Object)); }
        public static ResourceRequest LoadAsync<T>(string path) where T : Object { return LoadAsync(path, typeof(T)); }
        public static ResourceRequest LoadAsync(string path, Type type)
        {
            var req = new ResourceRequest();
            req.m_Asset = Load(path, type);
            req.CompleteNextFrame();
            return req;
        }

        /// <summary>Forgets the loaded asset: the next Load reads it again.</summary>
        public static void UnloadAsset(Object assetToUnload)
        {
            foreach (var kv in new List<KeyValuePair<string, Object>>(s_Cache))
                if (ReferenceEquals(kv.Value, assetToUnload)) s_Cache.Remove(kv.Key);
        }

        /// <summary>Nothing is held that is not in use; completes on the next frame.</summary>
        public static AsyncOperation UnloadUnusedAssets()
        {
            var op = new AsyncOperation();
            op.CompleteNextFrame();
            return op;
        }

        /// <summary>Every loaded object of the type, assets included; the array's element type is the type.</summary>
        public static Object[] FindObjectsOfTypeAll(Type type)
        {
            var list = new List<Object>();
            foreach (Object o in Object.s_Live)
                if (type.IsInstanceOfType(o)) list.Add(o);
            Object[] arr = (Object[])Array.CreateInstance(type, list.Count);
            for (int i = 0; i < list.Count; i++) arr[i] = list[i];
            return arr;
        }
        public static T[] FindObjectsOfTypeAll<T>() where T : Object { return (T[])FindObjectsOfTypeAll(typeof(T)); }
    }

    public class AssetBundle : Object
    {
        internal static readonly List<AssetBundle> s_Loaded = new List<AssetBundle>();

        readonly Dictionary<string, List<AssetText.Line>> m_Assets = new Dictionary<string, List<AssetText.Line>>(StringComparer.OrdinalIgnoreCase);
        internal readonly Dictionary<string, List<AssetText.Line>> m_Scenes = new Dictionary<string, List<AssetText.Line>>(StringComparer.OrdinalIgnoreCase);
        readonly List<string> m_Order = new List<string>();
        readonly Dictionary<string, Object> m_Built = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);
        string m_Path;

        /// <summary>Reads a bundle file; the bundle's name is the file's name.</summary>
        internal static AssetBundle FromText(string text, string path)
        {
            var b = new AssetBundle();
            b.m_Path = path;
            b.name = Path.GetFileName(path);
            AssetText.Sections(text, b.m_Assets, b.m_Scenes, b.m_Order);
            s_Loaded.RemoveAll(x => x == null);
            s_Loaded.Add(b);
            return b;
        }

        /// <summary>The key of an asset by its full name or its short name (no folder, no extension).</summary>
        string Key(string name)
        {
            if (m_Assets.ContainsKey(name)) return name;
            foreach (string k in m_Order)
            {
                string shortName = Path.GetFileNameWithoutExtension(k);
                if (string.Equals(shortName, name, StringComparison.OrdinalIgnoreCase)) return k;
            }
            return null;
        }

        internal Object Build(string key)
        {
            Object o;
            if (m_Built.TryGetValue(key, out o) && o != null) return o;
            List<Object> built = AssetText.Build(m_Assets[key], m_Path + ": asset " + key, (n, t) => LoadAsset(n, t));
            o = built.Count > 0 ? built[0] : null;
            if (o != null && !(o is GameObject) && string.IsNullOrEmpty(o.name)) o.name = Path.GetFileNameWithoutExtension(key);
            m_Built[key] = o;
            return o;
        }

        public Object LoadAsset(string name) { return LoadAsset(name, typeof(Object)); }
        public T LoadAsset<T>(string name) where T : Object { return (T)LoadAsset(name, typeof(T)); }
        public Object LoadAsset(string name, Type type)
        {
            string key = Key(name);
            return key == null ? null : Resources.As(Build(key), type);
        }

        public Object[] LoadAllAssets() { return LoadAllAssets(typeof(Object)); }
        public T[] LoadAllAssets<T>() where T : Object
        {
            Object[] all = LoadAllAssets(typeof(T));
            T[] r = new T[all.Length];
            for (int i = 0; i < all.Length; i++) r[i] = (T)all[i];
            return r;
        }
        public Object[] LoadAllAssets(Type type)
        {
            var list = new List<Object>();
            foreach (string k in m_Order)
            {
                Object o = Resources.As(Build(k), type);
                if (o != null) list.Add(o);
            }
            return list.ToArray();
        }

        /// <summary>Asset names in file order, lower-cased as Unity reports them.</summary>
        public string[] GetAllAssetNames()
        {
            var r = new string[m_Order.Count];
            for (int i = 0; i < r.Length; i++) r[i] = m_Order[i].ToLowerInvariant();
            return r;
        }

        /// <summary>Frees the bundle; with true, also destroys the assets loaded from it.</summary>
        public void Unload(bool unloadAllLoadedObjects)
        {
            if (unloadAllLoadedObjects)
                foreach (Object o in m_Built.Values)
                    if (o != null) Object.DestroyImmediate(o);
            m_Built.Clear();
            s_Loaded.Remove(this);
            Object.DestroyImmediate(this);
        }
    }

    /// <summary>The bundles' dependency lists, read from the manifest bundle's "bundle: deps" lines.</summary>
    public class AssetBundleManifest : Object
    {
        readonly Dictionary<string, string[]> m_Direct = new Dictionary<string, string[]>();

        internal void ReadLine(string line)
        {
            int colon = line.IndexOf(':');
            string bundle = (colon < 0 ? line : line.Substring(0, colon)).Trim();
            string rest = colon < 0 ? "" : line.Substring(colon + 1);
            m_Direct[bundle] = rest.Split(new[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries);
        }

        string[] GetDirectDependencies(string assetBundleName)
        {
            string[] deps;
            return m_Direct.TryGetValue(assetBundleName, out deps) ? (string[])deps.Clone() : new string[0];
        }

        /// <summary>Direct and indirect dependencies, each once, nearest first; the bundle itself excluded.</summary>
        public string[] GetAllDependencies(string assetBundleName)
        {
            var result = new List<string>();
            var queue = new Queue<string>();
            queue.Enqueue(assetBundleName);
            while (queue.Count > 0)
            {
                foreach (string d in GetDirectDependencies(queue.Dequeue()))
                {
                    if (d == assetBundleName || result.Contains(d)) continue;
                    result.Add(d);
                    queue.Enqueue(d);
                }
            }
            return result.ToArray();
        }
    }

    /// <summary>The download cache: always ready; nothing is cached, so cleaning has nothing to do.</summary>
    public static class Caching
    {
        public static bool ready { get { return true; } }
        public static bool CleanCache() { return true; }
    }
}
