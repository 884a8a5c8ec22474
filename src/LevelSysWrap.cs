public class LevelSysWrap {
	/// <summary>
	/// Exposes LevelSys to Lua: Main.lua leaves a level that is still active (IsActive, Exit) when
	/// the loading scene comes up. Instance is read-only because no setter is registered.
	/// </summary>
	public static void Register(LuaInterface.LuaState L) {
		L.BeginClass(typeof(LevelSys), typeof(object));
		L.RegFunction("IsActive", new LuaInterface.LuaCSFunction(IsActive));
		L.RegFunction("Exit", new LuaInterface.LuaCSFunction(Exit));
		L.RegFunction("__tostring", new LuaInterface.LuaCSFunction(LuaInterface.ToLua.op_ToString));
		L.RegVar("Instance", new LuaInterface.LuaCSFunction(get_Instance), null);
		L.EndClass();
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int IsActive(System.IntPtr L) {
		try {
			// Slot 1 is the level system itself, as passed by a colon call.
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			LevelSys obj = (LevelSys)LuaInterface.ToLua.CheckObject(L, 1, typeof(LevelSys));
			LuaInterface.LuaDLL.lua_pushboolean(L, obj.IsActive());
			return 1;
		}
		catch (System.Exception e) {
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int Exit(System.IntPtr L) {
		try {
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			LevelSys obj = (LevelSys)LuaInterface.ToLua.CheckObject(L, 1, typeof(LevelSys));
			obj.Exit();
			return 0;
		}
		catch (System.Exception e) {
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_Instance(System.IntPtr L) {
		try {
			LuaInterface.ToLua.PushObject(L, LevelSys.Instance);
			return 1;
		}
		catch (System.Exception e) {
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}
}
