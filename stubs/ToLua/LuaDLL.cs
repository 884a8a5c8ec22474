// Stand-in for tolua's LuaDLL (the native Lua API as the wrap classes call it), on KeraLua.
// A C# function never raises a Lua error itself (that would unwind native frames through managed
// ones): luaL_throw and toluaL_exception leave the message on the stack and return ErrorMark, and
// the trampoline LuaState puts around every registered function turns that into error() in Lua.
using System;
using KeraLua;

namespace LuaInterface
{
    public delegate int LuaCSFunction(IntPtr L);

    public enum LuaTypes
    {
        LUA_TNONE = -1, LUA_TNIL = 0, LUA_TBOOLEAN = 1, LUA_TLIGHTUSERDATA = 2, LUA_TNUMBER = 3,
        LUA_TSTRING = 4, LUA_TTABLE = 5, LUA_TFUNCTION = 6, LUA_TUSERDATA = 7, LUA_TTHREAD = 8,
    }

    public enum LuaGCOptions
    {
        LUA_GCCOLLECT = 2,
    }

    [AttributeUsage(AttributeTargets.Method)]
    public class MonoPInvokeCallbackAttribute : Attribute
    {
        public MonoPInvokeCallbackAttribute(Type type) { }
    }

    [AttributeUsage(AttributeTargets.All)]
    public class NoToLuaAttribute : Attribute
    {
    }

    public static class LuaDLL
    {
        internal const int ErrorMark = -1;

        internal static Lua Of(IntPtr L)
        {
            return Lua.FromIntPtr(L);
        }

        public static int lua_gettop(IntPtr L)
        {
            return Of(L).GetTop();
        }

        public static LuaTypes lua_type(IntPtr L, int index)
        {
            return (LuaTypes)(int)Of(L).Type(index);
        }

        public static int lua_isuserdata(IntPtr L, int index)
        {
            return Of(L).IsUserData(index) ? 1 : 0;
        }

        public static void lua_pushboolean(IntPtr L, bool value)
        {
            Of(L).PushBoolean(value);
        }

        public static void lua_pushinteger(IntPtr L, long value)
        {
            Of(L).PushInteger(value);
        }

        public static void lua_pushstring(IntPtr L, string value)
        {
            if (value == null) Of(L).PushNil();
            else Of(L).PushString(value);
        }

        public static double luaL_checknumber(IntPtr L, int index)
        {
            Lua lua = Of(L);
            if (!lua.IsNumber(index)) throw ArgError(lua, index, "number");
            return lua.ToNumber(index);
        }

        public static bool luaL_checkboolean(IntPtr L, int index)
        {
            Lua lua = Of(L);
            if (!lua.IsBoolean(index)) throw ArgError(lua, index, "boolean");
            return lua.ToBoolean(index);
        }

        public static int luaL_throw(IntPtr L, string message)
        {
            Of(L).PushString(message);
            return ErrorMark;
        }

        public static int toluaL_exception(IntPtr L, Exception e, string msg = null)
        {
            Of(L).PushString(msg ?? e.Message);
            return ErrorMark;
        }

        internal static Exception ArgError(Lua lua, int index, string expected)
        {
            return new Exception(string.Format("bad argument #{0} ({1} expected, got {2})", index, expected, lua.TypeName(index)));
        }
    }
}
