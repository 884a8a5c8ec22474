/// <summary>
/// Exposes AssetFileMgr to Lua through ToLua. Register binds Open, Dispose, the New constructor, a
/// tostring handler and two read-only properties into the Lua class table. Each bound function
/// reads its arguments from the Lua stack, calls the matching AssetFileMgr member and pushes the
/// result. Every function returns how many values it pushed, and C# exceptions are turned into Lua
/// errors by toluaL_exception.
/// </summary>
public class AssetFileMgrWrap {
	public static void Register(LuaInterface.LuaState L) {
		L.BeginClass(typeof(AssetFileMgr), typeof(object));
		L.RegFunction("Open", new LuaInterface.LuaCSFunction(Open));
		L.RegFunction("Dispose", new LuaInterface.LuaCSFunction(Dispose));
		L.RegFunction("New", new LuaInterface.LuaCSFunction(_CreateAssetFileMgr));
		L.RegFunction("__tostring", new LuaInterface.LuaCSFunction(LuaInterface.ToLua.op_ToString));
		// Passing null as the setter makes Instance and IsReady read-only from Lua.
		L.RegVar("Instance", new LuaInterface.LuaCSFunction(get_Instance), null);
		L.RegVar("IsReady", new LuaInterface.LuaCSFunction(get_IsReady), null);
		L.EndClass();
	}

	/// <summary>
	/// Lua's New takes exactly one argument, a Unity MonoBehaviour checked by CheckUnityObject; any
	/// other argument count raises a Lua error.
	/// </summary>
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int _CreateAssetFileMgr(System.IntPtr L) {
		try {
			int count = LuaInterface.LuaDLL.lua_gettop(L);

			if (count == 1) {
				UnityEngine.MonoBehaviour arg0 = (UnityEngine.MonoBehaviour)LuaInterface.ToLua.CheckUnityObject(L, 1, typeof(UnityEngine.MonoBehaviour));
				AssetFileMgr obj = new AssetFileMgr(arg0);
				LuaInterface.ToLua.PushObject(L, obj);
				return 1;
			}
			else {
				return LuaInterface.LuaDLL.luaL_throw(L, "invalid arguments to ctor method: AssetFileMgr.New");
			}
		}
		catch (System.Exception e) {
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Chooses the overload by argument count plus a type check: (self, path) or (self, path,
	/// callback), where self is stack slot 1.
	/// </summary>
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int Open(System.IntPtr L) {
		try {
			int count = LuaInterface.LuaDLL.lua_gettop(L);

			if (count == 2 && LuaInterface.TypeChecker.CheckTypes(L, 1, typeof(AssetFileMgr), typeof(string))) {
				AssetFileMgr obj = (AssetFileMgr)LuaInterface.ToLua.ToObject(L, 1);
				string arg0 = LuaInterface.ToLua.ToString(L, 2);
				AssetFile o = obj.Open(arg0);
				LuaInterface.ToLua.PushObject(L, o);
				return 1;
			}
			else if (count == 3 && LuaInterface.TypeChecker.CheckTypes(L, 1, typeof(AssetFileMgr), typeof(string), typeof(System.Action<AssetFile>))) {
				AssetFileMgr obj = (AssetFileMgr)LuaInterface.ToLua.ToObject(L, 1);
				string arg0 = LuaInterface.ToLua.ToString(L, 2);
				System.Action<AssetFile> arg1 = null;
				LuaInterface.LuaTypes funcType3 = LuaInterface.LuaDLL.lua_type(L, 3);

				// The callback may arrive as a C# delegate already pushed to Lua, which is cast
				// directly, or as a plain Lua function, which DelegateFactory wraps in a new
				// Action<AssetFile>.
				if (funcType3 != LuaInterface.LuaTypes.LUA_TFUNCTION ) {
					arg1 = (System.Action<AssetFile>)LuaInterface.ToLua.ToObject(L, 3);
				}				
				else {
					LuaInterface.LuaFunction func = LuaInterface.ToLua.ToLuaFunction(L, 3);
					arg1 = DelegateFactory.CreateDelegate(typeof(System.Action<AssetFile>), func) as System.Action<AssetFile>;
				}

				AssetFile o = obj.Open(arg0, arg1);
				LuaInterface.ToLua.PushObject(L, o);
				return 1;
			}
			else {
				return LuaInterface.LuaDLL.luaL_throw(L, "invalid arguments to method: AssetFileMgr.Open");
			}
		}
		catch (System.Exception e) {
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int Dispose(System.IntPtr L) {
		try {
			// Exactly one argument, the manager itself, is accepted; Dispose pushes nothing, so
			// the function returns 0.
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			AssetFileMgr obj = (AssetFileMgr)LuaInterface.ToLua.CheckObject(L, 1, typeof(AssetFileMgr));
			obj.Dispose();
			return 0;
		}
		catch (System.Exception e) {
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_Instance(System.IntPtr L) {
		try {
			LuaInterface.ToLua.PushObject(L, AssetFileMgr.Instance);
			return 1;
		}
		catch (System.Exception e) {
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_IsReady(System.IntPtr L) {
		object o = null;

		try {
			o = LuaInterface.ToLua.ToObject(L, 1);
			AssetFileMgr obj = (AssetFileMgr)o;
			bool ret = obj.IsReady;
			LuaInterface.LuaDLL.lua_pushboolean(L, ret);
			return 1;
		}
		catch (System.Exception e) {
			// A nil self, with o still null, yields a clearer indexing message than the raw cast
			// exception would.
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index IsReady on a nil value" : e.Message);
		}
	}
}
