using LuaInterface;

/// <summary>
/// Registers the project's wrap classes with a Lua state, into Lua's global table. LuaClient
/// calls Bind right after it opens the state.
/// </summary>
public static class LuaBinder
{
	public static void Bind(LuaState L)
	{
		L.BeginModule(null);
		AssetFileMgrWrap.Register(L);
		AssetFileWrap.Register(L);
		BattleMgrWrap.Register(L);
		HallSysWrap.Register(L);
		LevelSysWrap.Register(L);
		SceneMgrWrap.Register(L);
		L.EndModule();
	}
}
