/// <summary>
/// Exposes the AssetFile class to Lua through LuaInterface callbacks. Register runs once per
/// LuaState and binds each Lua-visible name to a static callback; that callback reads its arguments
/// from the Lua stack, acts on the AssetFile, and pushes any result. Every callback returns the
/// number of values it pushed, which is 0 for actions and setters and 1 for queries and getters. C#
/// exceptions are caught and passed to toluaL_exception instead of escaping into native Lua code.
/// The OnDestroy event is handled separately: a getter that returns a named EventObject, and a
/// setter that only accepts such an object carrying an add or remove operation.
/// </summary>
public class AssetFileWrap
{
	public static void Register(LuaInterface.LuaState L)
	{
		// BeginClass and EndClass bracket the registrations, so every RegFunction and RegVar call
		// has to come between them. The base type given is System.Object.
		L.BeginClass(typeof(AssetFile), typeof(System.Object), null);
		L.RegFunction("IsReady", IsReady);
		L.RegFunction("Dispose", Dispose);
		L.RegFunction("Destroy", Destroy);
		L.RegFunction("AddRef", AddRef);
		L.RegFunction("New", _CreateAssetFile);
		// __tostring lets Lua's tostring() on a wrapped AssetFile use the shared ToLua string
		// conversion.
		L.RegFunction("__tostring", LuaInterface.ToLua.op_ToString);
		L.RegVar("id", get_id, set_id);
		L.RegVar("name", get_name, set_name);
		L.RegVar("bundle", get_bundle, set_bundle);
		L.RegVar("dpList", get_dpList, set_dpList);
		L.RegVar("ready", get_ready, set_ready);
		// The setter is null, so Lua can read mainAsset but cannot assign it.
		L.RegVar("mainAsset", get_mainAsset, null);
		L.RegVar("OnDestroy", get_OnDestroy, set_OnDestroy);
		L.EndClass();
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int _CreateAssetFile(System.IntPtr L)
	{
		try
		{
			// lua_gettop gives the number of values on the stack, which is the number of arguments
			// passed to New.
			int count = LuaInterface.LuaDLL.lua_gettop(L);

			// Only the two-argument form is accepted. Any other count raises the constructor error
			// rather than picking a default.
			if (count == 2)
			{
				// luaL_checknumber returns a double, and the Int32 cast truncates toward zero. For
				// example, New(3.7, "x") builds an AssetFile with id 3.
				System.Int32 arg0 = (System.Int32)LuaInterface.LuaDLL.luaL_checknumber(L, 1);
				System.String arg1 = LuaInterface.ToLua.CheckString(L, 2);
				AssetFile obj = new AssetFile(arg0,arg1);
				LuaInterface.ToLua.PushObject(L, obj);
				return 1;
			}
			else
			{
				return LuaInterface.LuaDLL.luaL_throw(L, "invalid arguments to ctor method: AssetFile.New");
			}
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int IsReady(System.IntPtr L)
	{
		try
		{
			// Only the object itself is expected. Calling it as obj:IsReady() supplies exactly
			// that one argument.
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			AssetFile obj = (AssetFile)LuaInterface.ToLua.CheckObject(L, 1, typeof(AssetFile));
			System.Boolean o = obj.IsReady();
			LuaInterface.LuaDLL.lua_pushboolean(L, o);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int Dispose(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			AssetFile obj = (AssetFile)LuaInterface.ToLua.CheckObject(L, 1, typeof(AssetFile));
			obj.Dispose();
			// Returning 0 tells Lua the method produces no values.
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int Destroy(System.IntPtr L)
	{
		try
		{
			// The count is two because the colon-call syntax puts the object at index 1 and the
			// boolean flag at index 2.
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			AssetFile obj = (AssetFile)LuaInterface.ToLua.CheckObject(L, 1, typeof(AssetFile));
			System.Boolean arg0 = LuaInterface.LuaDLL.luaL_checkboolean(L, 2);
			obj.Destroy(arg0);
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int AddRef(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			AssetFile obj = (AssetFile)LuaInterface.ToLua.CheckObject(L, 1, typeof(AssetFile));
			obj.AddRef();
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_id(System.IntPtr L)
	{
		object o = null;
		try
		{
			// ToObject is used here instead of CheckObject. A nil receiver leaves o null and fails
			// on the field access. A non-AssetFile value fails on the cast while o is non-null, so
			// the catch block reports e.Message instead.
			o = LuaInterface.ToLua.ToObject(L, 1);
			AssetFile obj = (AssetFile)o;
			System.Int32 ret = obj.id;
			LuaInterface.LuaDLL.lua_pushinteger(L, ret);
			return 1;
		}
		catch (System.Exception e)
		{
			// The nil check on o separates the two failures. A null object gives a Lua-style
			// "index on a nil value" message, and a bad cast passes the exception's own message.
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index id on a nil value" : e.Message);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_name(System.IntPtr L)
	{
		object o = null;
		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			AssetFile obj = (AssetFile)o;
			System.String ret = obj.name;
			LuaInterface.LuaDLL.lua_pushstring(L, ret);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index name on a nil value" : e.Message);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_bundle(System.IntPtr L)
	{
		object o = null;
		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			AssetFile obj = (AssetFile)o;
			UnityEngine.AssetBundle ret = obj.bundle;
			// The bundle is pushed with ToLua.Push, while the list getter uses PushObject.
			LuaInterface.ToLua.Push(L, ret);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index bundle on a nil value" : e.Message);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_dpList(System.IntPtr L)
	{
		object o = null;
		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			AssetFile obj = (AssetFile)o;
			System.Collections.Generic.List<AssetFile> ret = obj.dpList;
			LuaInterface.ToLua.PushObject(L, ret);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index dpList on a nil value" : e.Message);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_ready(System.IntPtr L)
	{
		object o = null;
		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			AssetFile obj = (AssetFile)o;
			System.Boolean ret = obj.ready;
			LuaInterface.LuaDLL.lua_pushboolean(L, ret);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index ready on a nil value" : e.Message);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_mainAsset(System.IntPtr L)
	{
		object o = null;
		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			AssetFile obj = (AssetFile)o;
			System.Object ret = obj.mainAsset;
			LuaInterface.ToLua.Push(L, ret);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index mainAsset on a nil value" : e.Message);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_OnDestroy(System.IntPtr L)
	{
		// Reading OnDestroy never touches the AssetFile. It always pushes a fresh EventObject
		// named after the event, so Lua cannot read the current handlers this way.
		LuaInterface.ToLua.Push(L, new LuaInterface.EventObject("AssetFile.OnDestroy"));
		return 1;
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int set_id(System.IntPtr L)
	{
		object o = null;
		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			AssetFile obj = (AssetFile)o;
			// The value is truncated to Int32 in the same way as in the constructor. For example,
			// assigning -2.9 stores -2.
			System.Int32 arg0 = (System.Int32)LuaInterface.LuaDLL.luaL_checknumber(L, 2);
			obj.id = arg0;
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index id on a nil value" : e.Message);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int set_name(System.IntPtr L)
	{
		object o = null;
		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			AssetFile obj = (AssetFile)o;
			System.String arg0 = LuaInterface.ToLua.CheckString(L, 2);
			obj.name = arg0;
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index name on a nil value" : e.Message);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int set_bundle(System.IntPtr L)
	{
		object o = null;
		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			AssetFile obj = (AssetFile)o;
			// CheckUnityObject checks that argument 2 is a UnityEngine.AssetBundle before the
			// cast.
			UnityEngine.AssetBundle arg0 = (UnityEngine.AssetBundle)LuaInterface.ToLua.CheckUnityObject(L, 2, typeof(UnityEngine.AssetBundle));
			obj.bundle = arg0;
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index bundle on a nil value" : e.Message);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int set_dpList(System.IntPtr L)
	{
		object o = null;
		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			AssetFile obj = (AssetFile)o;
			System.Collections.Generic.List<AssetFile> arg0 = (System.Collections.Generic.List<AssetFile>)LuaInterface.ToLua.CheckObject(L, 2, typeof(System.Collections.Generic.List<AssetFile>));
			obj.dpList = arg0;
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index dpList on a nil value" : e.Message);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int set_ready(System.IntPtr L)
	{
		object o = null;
		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			AssetFile obj = (AssetFile)o;
			System.Boolean arg0 = LuaInterface.LuaDLL.luaL_checkboolean(L, 2);
			obj.ready = arg0;
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index ready on a nil value" : e.Message);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int set_OnDestroy(System.IntPtr L)
	{
		try
		{
			// Unlike the field accessors, this setter uses CheckObject, so a receiver that is not
			// an AssetFile is rejected up front.
			AssetFile obj = (AssetFile)LuaInterface.ToLua.CheckObject(L, 1, typeof(AssetFile));
			LuaInterface.EventObject op = null;

			// Only userdata is accepted as the new value. Assigning a plain function or nil
			// directly takes the error branch below, so handlers can only be changed through an
			// EventObject carrying an operation.
			if (LuaInterface.LuaDLL.lua_isuserdata(L, 2) != 0)
			{
				op = (LuaInterface.EventObject)LuaInterface.ToLua.ToObject(L, 2);
			}
			else
			{
				return LuaInterface.LuaDLL.luaL_throw(L, "The event 'AssetFile.OnDestroy' can only appear on the left hand side of += or -= when used outside of the type 'AssetFile'");
			}

			if (op.op == LuaInterface.EventOp.Add)
			{
				// The EventObject's Lua function is wrapped by DelegateFactory into an
				// Action<AssetFile> and subscribed. Adding the same function twice subscribes two
				// separate delegates.
				System.Action<AssetFile> ev = (System.Action<AssetFile>)DelegateFactory.CreateDelegate(typeof(System.Action<AssetFile>), op.func);
				obj.OnDestroy += ev;
			}
			else if (op.op == LuaInterface.EventOp.Sub)
			{
				// The current multicast handler is fetched so its invocation list can be searched.
				// The list must be searched because the removal request only carries the Lua
				// function, not the delegate that was created when it was added.
				System.Action<AssetFile> ev = (System.Action<AssetFile>)LuaInterface.LuaMisc.GetEventHandler(obj, typeof(AssetFile), "OnDestroy");
				System.Delegate[] ds = ev.GetInvocationList();
				LuaInterface.LuaState l = LuaInterface.LuaState.Get(L);

				for (int i = 0; i < ds.Length; i++)
				{
					ev = (System.Action<AssetFile>)ds[i];
					LuaInterface.LuaDelegate ld = ev.Target as LuaInterface.LuaDelegate;

					// A delegate matches when its Target is a LuaDelegate wrapping the same
					// function as the request. Delegates created outside Lua have no LuaDelegate
					// target and are never removed here.
					if (ld != null && ld.func == op.func)
					{
						obj.OnDestroy -= ev;
						// The function of the removed delegate is handed to DelayDispose instead
						// of being released immediately. The break means that if one function was
						// added twice, only one subscription is removed per call.
						l.DelayDispose(ld.func);
						break;
					}
				}

				// The function reference carried by the request is disposed whether or not a
				// matching handler was found.
				op.func.Dispose();
			}

			// An EventObject whose op is neither Add nor Sub falls through both branches and
			// changes nothing.
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}
}
