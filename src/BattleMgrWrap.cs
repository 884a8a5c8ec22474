public class BattleMgrWrap {
	/// <summary>
	/// Exposes BattleMgr to Lua: Main.lua closes the battle screen and drops its listeners (Close,
	/// UnInit) when it leaves a level. Ins is read-only because no setter is registered.
	/// </summary>
	public static void Register(LuaInterface.LuaState L) {
		L.BeginClass(typeof(BattleMgr), typeof(object));
		L.RegFunction("Close", new LuaInterface.LuaCSFunction(Close));
		L.RegFunction("UnInit", new LuaInterface.LuaCSFunction(UnInit));
		L.RegFunction("__tostring", new LuaInterface.LuaCSFunction(LuaInterface.ToLua.op_ToString));
		L.RegVar("Ins", new LuaInterface.LuaCSFunction(get_Ins), null);
		L.EndClass();
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int Close(System.IntPtr L) {
		try {
			// Slot 1 is the manager itself, as passed by a colon call.
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			BattleMgr obj = (BattleMgr)LuaInterface.ToLua.CheckObject(L, 1, typeof(BattleMgr));
			obj.Close();
			return 0;
		}
		catch (System.Exception e) {
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int UnInit(System.IntPtr L) {
		try {
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			BattleMgr obj = (BattleMgr)LuaInterface.ToLua.CheckObject(L, 1, typeof(BattleMgr));
			obj.UnInit();
			return 0;
		}
		catch (System.Exception e) {
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_Ins(System.IntPtr L) {
		try {
			LuaInterface.ToLua.PushObject(L, BattleMgr.Ins);
			return 1;
		}
		catch (System.Exception e) {
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}
}
