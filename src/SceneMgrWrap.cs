public class SceneMgrWrap {
	/// <summary>
	/// Exposes SceneMgr to Lua: Main.lua's Main loads the first level with
	/// SceneMgr.Instance:LoadLevel(name). Instance is read-only because no setter is registered.
	/// </summary>
	public static void Register(LuaInterface.LuaState L) {
		L.BeginClass(typeof(SceneMgr), typeof(object));
		L.RegFunction("LoadLevel", new LuaInterface.LuaCSFunction(LoadLevel));
		L.RegFunction("__tostring", new LuaInterface.LuaCSFunction(LuaInterface.ToLua.op_ToString));
		L.RegVar("Instance", new LuaInterface.LuaCSFunction(get_Instance), null);
		L.EndClass();
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int LoadLevel(System.IntPtr L) {
		try {
			// Slot 1 is the manager itself, as passed by a colon call, and slot 2 the scene name.
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			SceneMgr obj = (SceneMgr)LuaInterface.ToLua.CheckObject(L, 1, typeof(SceneMgr));
			string arg0 = LuaInterface.ToLua.CheckString(L, 2);
			obj.LoadLevel(arg0);
			return 0;
		}
		catch (System.Exception e) {
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_Instance(System.IntPtr L) {
		try {
			LuaInterface.ToLua.PushObject(L, SceneMgr.Instance);
			return 1;
		}
		catch (System.Exception e) {
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}
}
