/*
 * Holds static Lua path settings and debugger switches, which are built from Unity's data folders.
 */
using UnityEngine;

public static class LuaConst
{    
    public static string luaDir = Application.dataPath + "/Lua";   
    public static string toluaDir = Application.dataPath + "/ToLua/Lua";

    public static string osDir = "Android";
    /// <summary>
    /// Static initializers run in textual order, so osDir must stay above this line and this line
    /// above zbsDir. With "Android", this yields persistentDataPath + "/Android/Lua", and zbsDir
    /// then appends "/mobdebug/".
    /// </summary>
    public static string luaResDir = string.Format("{0}/{1}/Lua", Application.persistentDataPath, osDir);
    public static string zbsDir = luaResDir + "/mobdebug/";
    public static bool openLuaSocket = false;
    public static bool openZbsDebugger = false;
}
