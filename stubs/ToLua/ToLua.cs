// Stand-in for tolua's ToLua, TypeChecker and LuaMisc: reading and pushing values across the
// Lua stack as the generated wrap classes do. A failed check throws; the wrap's catch turns the
// exception into a Lua error.
using System;
using System.Reflection;
using KeraLua;

namespace LuaInterface
{
    public static class ToLua
    {
        static LuaState StateOf(IntPtr L)
        {
            LuaState state = LuaState.Get(L);
            if (state == null) throw new InvalidOperationException("no LuaState for this lua_State");
            return state;
        }

        public static void CheckArgsCount(IntPtr L, int count)
        {
            int n = LuaDLL.lua_gettop(L);
            if (n != count) throw new Exception(string.Format("no overload for method takes '{0}' arguments", n));
        }

        /// <summary>The C# object of a userdata (null for nil or any other value).</summary>
        public static object ToObject(IntPtr L, int index)
        {
            object obj;
            StateOf(L).TryGetObject(LuaDLL.Of(L), index, out obj);
            return obj;
        }

        public static object CheckObject(IntPtr L, int index, Type type)
        {
            Lua lua = LuaDLL.Of(L);
            if (lua.IsNil(index)) return null;
            object obj;
            if (StateOf(L).TryGetObject(lua, index, out obj) && (obj == null || type.IsInstanceOfType(obj))) return obj;
            throw new Exception(string.Format("bad argument #{0} ({1} expected, got {2})", index, type.Name, obj != null ? obj.GetType().Name : lua.TypeName(index)));
        }

        public static object CheckUnityObject(IntPtr L, int index, Type type)
        {
            object obj = CheckObject(L, index, type);
            return obj is UnityEngine.Object u && u == null ? null : obj;
        }

        /// <summary>A string or nil (null); a number reads as its text.</summary>
        public static string ToString(IntPtr L, int index)
        {
            Lua lua = LuaDLL.Of(L);
            return lua.IsStringOrNumber(index) ? lua.ToString(index, false) : null;
        }

        public static string CheckString(IntPtr L, int index)
        {
            Lua lua = LuaDLL.Of(L);
            if (lua.IsNil(index)) return null;
            if (!lua.IsStringOrNumber(index)) throw LuaDLL.ArgError(lua, index, "string");
            return lua.ToString(index, false);
        }

        public static LuaFunction ToLuaFunction(IntPtr L, int index)
        {
            Lua lua = LuaDLL.Of(L);
            return lua.IsFunction(index) ? StateOf(L).ToFunction(lua, index) : null;
        }

        public static void PushObject(IntPtr L, object obj)
        {
            StateOf(L).PushObject(LuaDLL.Of(L), obj);
        }

        /// <summary>Numbers, strings and booleans as Lua values, a destroyed engine object as nil, anything else as a userdata.</summary>
        public static void Push(IntPtr L, object obj)
        {
            Lua lua = LuaDLL.Of(L);
            if (obj == null || (obj is UnityEngine.Object && (UnityEngine.Object)obj == null)) lua.PushNil();
            else if (obj is string) lua.PushString((string)obj);
            else if (obj is bool) lua.PushBoolean((bool)obj);
            else if (obj is int || obj is long || obj is short || obj is byte || obj is uint) lua.PushInteger(Convert.ToInt64(obj));
            else if (obj is float || obj is double) lua.PushNumber(Convert.ToDouble(obj));
            else if (obj is LuaFunction) lua.RawGetInteger(LuaRegistry.Index, ((LuaFunction)obj).reference);
            else PushObject(L, obj);
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int op_ToString(IntPtr L)
        {
            object obj = ToObject(L, 1);
            LuaDLL.lua_pushstring(L, obj != null ? obj.ToString() : "null");
            return 1;
        }
    }

    public static class TypeChecker
    {
        /// <summary>True when the values from index on match the types: nil fits any reference type, a function fits a delegate.</summary>
        public static bool CheckTypes(IntPtr L, int begin, params Type[] types)
        {
            Lua lua = LuaDLL.Of(L);
            for (int i = 0; i < types.Length; i++)
            {
                if (!Fits(L, lua, begin + i, types[i])) return false;
            }
            return true;
        }

        static bool Fits(IntPtr L, Lua lua, int index, Type t)
        {
            switch (lua.Type(index))
            {
                case LuaType.Nil: return !t.IsValueType;
                case LuaType.Number: return t.IsPrimitive && t != typeof(bool) || t == typeof(object);
                case LuaType.String: return t == typeof(string) || t == typeof(object);
                case LuaType.Boolean: return t == typeof(bool) || t == typeof(object);
                case LuaType.Function: return typeof(Delegate).IsAssignableFrom(t) || t == typeof(LuaFunction);
                case LuaType.UserData:
                    object obj = ToLua.ToObject(L, index);
                    return obj != null && t.IsInstanceOfType(obj);
                default: return t == typeof(object);
            }
        }
    }

    public static class LuaMisc
    {
        /// <summary>The delegate an event's backing field holds (null when nobody subscribed).</summary>
        public static Delegate GetEventHandler(object obj, Type t, string eventName)
        {
            FieldInfo field = t.GetField(eventName, BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public);
            return field == null ? null : (Delegate)field.GetValue(obj);
        }
    }
}
