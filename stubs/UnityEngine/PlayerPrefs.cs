// Stand-in for UnityEngine.PlayerPrefs: key/value preferences kept in memory and written to
// <persistentDataPath>/PlayerPrefs.txt on Save() and on quit; read back from there on first use.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    /// <summary>
    /// Keeps preferences in a dictionary read lazily from PlayerPrefs.txt under persistentDataPath,
    /// unlike Unity, which uses each platform's own store (the registry on Windows, a plist on
    /// macOS). Save rewrites the whole file with base64 keys and values, so spaces in them survive
    /// the split on load, and a getter whose key holds another type returns the default.
    /// </summary>
    public class PlayerPrefs
    {
        static Dictionary<string, object> s_Values;

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

        static Dictionary<string, object> Values
        {
            get
            {
                if (s_Values == null) Load();
                return s_Values;
            }
        }

        public static void SetInt(string key, int value) { Values[key] = value; }
        public static void SetFloat(string key, float value) { Values[key] = value; }
        public static void SetString(string key, string value) { Values[key] = value ?? ""; }

        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue)
        {
            object v;
            return Values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue;
        }
        public static float GetFloat(string key) { return GetFloat(key, 0f); }
        public static float GetFloat(string key, float defaultValue)
        {
            object v;
            return Values.TryGetValue(key, out v) && v is float ? (float)v : defaultValue;
        }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue)
        {
            object v;
            return Values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue;
        }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static void DeleteKey(string key) { Values.Remove(key); }
        public static void DeleteAll() { Values.Clear(); }

        /// <summary>Writes every key to the file: one line each, "type key value" with key and value in base64.</summary>
        public static void Save()
        {
            var sb = new StringBuilder();
            foreach (var kv in Values)
            {
                string type, text;
                if (kv.Value is int) { type = "i"; text = ((int)kv.Value).ToString(CultureInfo.InvariantCulture); }
                else if (kv.Value is float) { type = "f"; text = ((float)kv.Value).ToString("R", CultureInfo.InvariantCulture); }
                else { type = "s"; text = (string)kv.Value; }
                sb.Append(type).Append(' ').Append(B64(kv.Key)).Append(' ').Append(B64(text)).Append('\n');
            }
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, sb.ToString());
        }

        static string B64(string s) { return Convert.ToBase64String(Encoding.UTF8.GetBytes(s)); }
        static string UnB64(string s) { return Encoding.UTF8.GetString(Convert.FromBase64String(s)); }

        static void Load()
        {
            s_Values = new Dictionary<string, object>();
            if (!File.Exists(FilePath)) return;
            foreach (string line in File.ReadAllLines(FilePath))
            {
                string[] parts = line.Split(' ');
                if (parts.Length != 3) continue;
                string key = UnB64(parts[1]), text = UnB64(parts[2]);
                if (parts[0] == "i") s_Values[key] = int.Parse(text, CultureInfo.InvariantCulture);
                else if (parts[0] == "f") s_Values[key] = float.Parse(text, CultureInfo.InvariantCulture);
                else s_Values[key] = text;
            }
        }

        /// <summary>Headless.Init: forget the cache, so the next use reads the new persistentDataPath.</summary>
        internal static void Reset() { s_Values = null; }
        /// <summary>Headless.Quit: the player saves its preferences when it quits.</summary>
        internal static void SaveIfLoaded()
        {
            if (s_Values != null) Save();
        }
    }
}
