using System;
using LuaInterface;

/// <summary>
/// Makes the C# delegates that call a Lua function, for the wrap classes that take a Lua function
/// where C# expects a delegate. The delegate's target is a LuaDelegate, so the function can be
/// found again to remove it from an event.
/// </summary>
public static class DelegateFactory
{
	public static Delegate CreateDelegate(Type t, LuaFunction func)
	{
		if (t == typeof(Action<AssetFile>))
		{
			return new Action<AssetFile>(new System_Action_AssetFile_Event(func).Call);
		}

		throw new ArgumentException("no delegate factory for " + t);
	}

	class System_Action_AssetFile_Event : LuaDelegate
	{
		public System_Action_AssetFile_Event(LuaFunction func) : base(func) { }

		public void Call(AssetFile param0)
		{
			func.BeginPCall();
			func.Push(param0);
			func.PCall();
			func.EndPCall();
		}
	}
}
