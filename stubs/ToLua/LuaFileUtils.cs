// Stand-in for tolua's LuaFileUtils and LuaResLoader: the game's Lua files are read from
// Application.dataPath + "/Lua" (Assets/Lua), "Main" or "Main.lua" alike.
using System.IO;
using UnityEngine;

namespace LuaInterface
{
    public class LuaFileUtils
    {
        static LuaFileUtils instance;

        public static LuaFileUtils Instance
        {
            get { return instance ?? (instance = new LuaFileUtils()); }
        }

        public LuaFileUtils()
        {
            instance = this;
        }

        internal string LuaPath
        {
            get { return Application.dataPath + "/Lua"; }
        }

        /// <summary>The file's bytes, or null when there is no such file.</summary>
        public byte[] ReadFile(string fileName)
        {
            if (!fileName.EndsWith(".lua")) fileName += ".lua";
            string path = Path.Combine(LuaPath, fileName);
            return File.Exists(path) ? File.ReadAllBytes(path) : null;
        }
    }

    /// <summary>The loader the game installs; on a device it reads the same Lua folder.</summary>
    public class LuaResLoader : LuaFileUtils
    {
    }
}
