public class HallSysWrap {
	/// <summary>
	/// Exposes HallSys to Lua: Main.lua opens the hall with HallSys.Instance:Init() once the Main
	/// scene has loaded. Instance is read-only because no setter is registered.
	/// </summary>
	public static void Register(LuaInterface.LuaState L) {
		L.BeginClass(typeof(HallSys), typeof(object));
		L.RegFunction("Init", new LuaInterface.LuaCSFunction(Init));
		L.RegFunction("__tostring", new LuaInterface.LuaCSFunction(LuaInterface.ToLua.op_ToString));
		L.RegVar("Instance", new LuaInterface.LuaCSFunction(get_Instance), null);
		L.EndClass();
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int Init(System.IntPtr L) {
		try {
			// Slot 1 is the hall itself, as passed by a colon call.
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			HallSys obj = (HallSys)LuaInterface.ToLua.CheckObject(L, 1, typeof(HallSys));
			obj.Init();
			return 0;
		}
		catch (System.Exception e) {
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_Instance(System.IntPtr L) {
		try {
			LuaInterface.ToLua.PushObject(L, HallSys.Instance);
			return 1;
		}
		catch (System.Exception e) {
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}
}
