// Stand-in for tolua's LuaState, on KeraLua (a real Lua 5.4): runs Lua files, hands out Lua
// functions, and exports C# classes the way the generated wrap classes register them. A C# object
// goes to Lua as a userdata holding its slot in this state's object list; its metatable is the
// class table of the nearest registered type, whose lookups fall through to the base class's table.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using KeraLua;

namespace LuaInterface
{
    public class LuaState : IDisposable
    {
        static readonly Dictionary<IntPtr, LuaState> states = new Dictionary<IntPtr, LuaState>();

        // The class machinery in Lua; C# fills the class tables through it.
        const string Core = @"
local reg = ...
local rawget, error, tostring = rawget, error, tostring
local function ret(ok, ...)
  if ok then return ... end
  error((...), 2)
end
function reg.wrap(f) return function(...) return ret(f(...)) end end
function reg.class(name, gc)
  local cls = { ['.get'] = {}, ['.set'] = {}, ['.tolua'] = true, __gc = gc, __name = name }
  cls.__index = function(obj, k)
    local c = cls
    while c do
      local v = rawget(c, k)
      if v ~= nil then return v end
      local g = rawget(c, '.get')[k]
      if g then return g(obj) end
      c = rawget(c, '.base')
    end
  end
  cls.__newindex = function(obj, k, v)
    local c = cls
    while c do
      local s = rawget(c, '.set')[k]
      if s then return s(obj, v) end
      if rawget(c, '.get')[k] then error(name .. '.' .. tostring(k) .. ' is read-only', 2) end
      c = rawget(c, '.base')
    end
    error(name .. ' has no field or property ' .. tostring(k), 2)
  end
  return setmetatable(cls, { __index = cls.__index, __newindex = cls.__newindex })
end
-- Lua reads metamethods from the metatable itself: the base's ones are copied down.
function reg.link(cls, base)
  rawset(cls, '.base', base)
  for k, v in pairs(base) do
    if type(k) == 'string' and k:sub(1, 2) == '__' and rawget(cls, k) == nil then rawset(cls, k, v) end
  end
end
reg.funcs = {}
";

        internal Lua L;
        readonly int wrapRef, classRef, linkRef, funcsRef, tracebackRef;
        readonly List<KeraLua.LuaFunction> keepAlive = new List<KeraLua.LuaFunction>();

        // C# objects living in Lua: slot index -> object, and each object's newest slot.
        readonly List<object> objects = new List<object>();
        readonly Stack<int> freeSlots = new Stack<int>();
        readonly Dictionary<object, int> slotOf = new Dictionary<object, int>(ReferenceEqualityComparer.Instance);
        readonly int uboxRef;

        // Registered classes: type -> registry ref of its class table, and the base it is linked to.
        readonly Dictionary<Type, int> classes = new Dictionary<Type, int>();
        readonly Dictionary<Type, Type> linkedBase = new Dictionary<Type, Type>();
        readonly Dictionary<int, LuaFunction> functions = new Dictionary<int, LuaFunction>();
        readonly Stack<int> modules = new Stack<int>();
        Type current;
        int currentRef;
        readonly LuaCSFunction gcFunction;

        public LuaState()
        {
            L = new Lua(true);
            states[L.Handle] = this;
            gcFunction = Collect;

            L.NewTable();
            int regIndex = L.GetTop();
            if (L.LoadString(Core, "=tolua") != LuaStatus.OK) throw new Exception(L.ToString(-1));
            L.PushCopy(regIndex);
            L.Call(1, 0);
            L.GetField(regIndex, "wrap"); wrapRef = L.Ref(LuaRegistry.Index);
            L.GetField(regIndex, "class"); classRef = L.Ref(LuaRegistry.Index);
            L.GetField(regIndex, "link"); linkRef = L.Ref(LuaRegistry.Index);
            L.GetField(regIndex, "funcs"); funcsRef = L.Ref(LuaRegistry.Index);
            L.Pop(1);
            L.GetGlobal("debug"); L.GetField(-1, "traceback"); tracebackRef = L.Ref(LuaRegistry.Index); L.Pop(1);
            L.NewTable();
            L.NewTable(); L.PushString("v"); L.SetField(-2, "__mode"); L.SetMetaTable(-2);
            uboxRef = L.Ref(LuaRegistry.Index);

            // The root of every class chain, and the event object that '+' and '-' on an event build.
            NewClass(typeof(object), "object");
            BeginModule(null);
            BeginClass(typeof(EventObject), typeof(object));
            RegFunction("__add", EventAdd);
            RegFunction("__sub", EventSub);
            EndClass();
            EndModule();
        }

        public static LuaState Get(IntPtr ptr)
        {
            LuaState state;
            states.TryGetValue(LuaDLL.Of(ptr).MainThread.Handle, out state);
            return state;
        }

        /// <summary>From here on Lua's require reads modules through LuaFileUtils.</summary>
        public void Start()
        {
            L.GetGlobal("table"); L.GetField(-1, "insert");
            L.GetGlobal("package"); L.GetField(-1, "searchers"); L.Remove(-2);
            L.PushInteger(2);
            PushFunction(Searcher);
            L.Call(3, 0);
            L.Pop(1);
        }

        int Searcher(IntPtr ptr)
        {
            Lua lua = LuaDLL.Of(ptr);
            string name = lua.ToString(1);
            byte[] chunk = LuaFileUtils.Instance.ReadFile(name.Replace('.', '/'));
            if (chunk == null)
            {
                lua.PushString("\n\tno file '" + name + "' in " + LuaFileUtils.Instance.LuaPath);
                return 1;
            }
            if (lua.LoadBuffer(chunk, "@" + name + ".lua") != LuaStatus.OK) return LuaDLL.ErrorMark;
            return 1;
        }

        public void DoFile(string fileName)
        {
            byte[] chunk = LuaFileUtils.Instance.ReadFile(fileName);
            // A missing file throws a plain System.Exception in this stub, where tolua reports
            // failures as its own LuaException.
            if (chunk == null) throw new Exception("cannot open " + fileName + " in " + LuaFileUtils.Instance.LuaPath);
            Run(chunk, "@" + fileName);
        }

        public void DoString(string chunk, string chunkName = "LuaState.cs")
        {
            Run(System.Text.Encoding.UTF8.GetBytes(chunk), "@" + chunkName);
        }

        void Run(byte[] chunk, string chunkName)
        {
            int top = L.GetTop();
            L.RawGetInteger(LuaRegistry.Index, tracebackRef);
            LuaStatus status = L.LoadBuffer(chunk, chunkName);
            if (status == LuaStatus.OK) status = L.PCall(0, 0, top + 1);
            // A load or runtime error also becomes a plain System.Exception carrying Lua's message
            // and traceback, not tolua's LuaException, so a catch for LuaException in calling code
            // does not see it.
            if (status != LuaStatus.OK)
            {
                string error = L.ToString(-1);
                L.SetTop(top);
                throw new Exception(error);
            }
            L.SetTop(top);
        }

        /// <summary>The global function of that name, or null (logged when beLogMiss).</summary>
        public LuaFunction GetFunction(string name, bool beLogMiss = true)
        {
            L.GetGlobal(name);
            LuaFunction func = L.IsFunction(-1) ? ToFunction(L, -1) : null;
            L.Pop(1);
            if (func == null && beLogMiss) Debugger.LogWarning("Lua function {0} not exists", name);
            return func;
        }

        public void LuaGC(LuaGCOptions what, int data = 0)
        {
            L.GarbageCollector((LuaGC)(int)what, data);
        }

        /// <summary>Releases a function that may still be running: its reference goes, the running call does not.</summary>
        public void DelayDispose(LuaFunction func)
        {
            func.Dispose();
        }

        public void Dispose()
        {
            if (L == null) return;
            states.Remove(L.Handle);
            foreach (LuaFunction f in functions.Values) f.state = null;
            functions.Clear();
            L.Close();
            L = null;
            objects.Clear();
            slotOf.Clear();
            keepAlive.Clear();
        }

        // ---- registration, as the wrap classes and LuaBinder call it ----

        public void BeginModule(string name)
        {
            if (name == null) L.PushGlobalTable();
            else
            {
                L.RawGetInteger(LuaRegistry.Index, modules.Peek());
                if (L.GetField(-1, name) != LuaType.Table)
                {
                    L.Pop(1);
                    L.NewTable();
                    L.PushCopy(-1);
                    L.SetField(-3, name);
                }
                L.Remove(-2);
            }
            modules.Push(L.Ref(LuaRegistry.Index));
        }

        public void EndModule()
        {
            L.Unref(LuaRegistry.Index, modules.Pop());
        }

        public void BeginClass(Type t, Type baseType, string name = null)
        {
            current = t;
            currentRef = NewClass(t, name ?? t.Name);
            linkedBase[t] = baseType ?? typeof(object);
            L.RawGetInteger(LuaRegistry.Index, modules.Peek());
            L.RawGetInteger(LuaRegistry.Index, currentRef);
            L.SetField(-2, name ?? t.Name);
            L.Pop(1);
        }

        public void RegFunction(string name, LuaCSFunction func)
        {
            L.RawGetInteger(LuaRegistry.Index, currentRef);
            L.PushString(name);
            PushFunction(func);
            L.RawSet(-3);
            L.Pop(1);
        }

        public void RegVar(string name, LuaCSFunction get, LuaCSFunction set)
        {
            L.RawGetInteger(LuaRegistry.Index, currentRef);
            if (get != null) { L.GetField(-1, ".get"); PushFunction(get); L.SetField(-2, name); L.Pop(1); }
            if (set != null) { L.GetField(-1, ".set"); PushFunction(set); L.SetField(-2, name); L.Pop(1); }
            L.Pop(1);
        }

        /// <summary>Links the class to its nearest registered base, and classes registered earlier to it where it is nearer.</summary>
        public void EndClass()
        {
            foreach (Type t in new List<Type>(classes.Keys))
            {
                if (t == current || t == typeof(object)) continue;
                if (current.IsAssignableFrom(t) && linkedBase[t].IsAssignableFrom(current)) Link(t, current);
            }
            Type b = linkedBase[current];
            while (!classes.ContainsKey(b)) b = b.BaseType ?? typeof(object);
            Link(current, b);
            current = null;
        }

        void Link(Type t, Type b)
        {
            linkedBase[t] = b;
            L.RawGetInteger(LuaRegistry.Index, linkRef);
            L.RawGetInteger(LuaRegistry.Index, classes[t]);
            L.RawGetInteger(LuaRegistry.Index, classes[b]);
            L.Call(2, 0);
        }

        int NewClass(Type t, string name)
        {
            int r;
            if (classes.TryGetValue(t, out r)) return r;
            L.RawGetInteger(LuaRegistry.Index, classRef);
            L.PushString(name);
            PushRaw(gcFunction);
            L.Call(2, 1);
            r = L.Ref(LuaRegistry.Index);
            classes[t] = r;
            return r;
        }

        // A registered function: the C# function runs inside a trampoline that reports its
        // outcome to the Lua wrapper, which raises the error in Lua when there is one.
        internal void PushFunction(LuaCSFunction func)
        {
            L.RawGetInteger(LuaRegistry.Index, wrapRef);
            PushRaw(func);
            L.Call(1, 1);
        }

        void PushRaw(LuaCSFunction func)
        {
            KeraLua.LuaFunction trampoline = ptr =>
            {
                Lua lua = LuaDLL.Of(ptr);
                int n;
                try { n = func(ptr); }
                catch (Exception e) { n = LuaDLL.toluaL_exception(ptr, e); }
                if (n == LuaDLL.ErrorMark)
                {
                    lua.PushBoolean(false);
                    lua.Insert(-2);
                    return 2;
                }
                lua.PushBoolean(true);
                lua.Insert(-(n + 1));
                return n + 1;
            };
            keepAlive.Add(trampoline);
            L.PushCFunction(trampoline);
        }

        // ---- C# objects in Lua ----

        internal void PushObject(Lua lua, object obj)
        {
            if (obj == null) { lua.PushNil(); return; }
            lua.RawGetInteger(LuaRegistry.Index, uboxRef);
            int slot;
            if (slotOf.TryGetValue(obj, out slot))
            {
                if (lua.RawGetInteger(-1, slot) == LuaType.UserData) { lua.Remove(-2); return; }
                lua.Pop(1);
            }
            slot = freeSlots.Count > 0 ? freeSlots.Pop() : objects.Count;
            if (slot == objects.Count) objects.Add(obj); else objects[slot] = obj;
            slotOf[obj] = slot;
            Marshal.WriteInt32(lua.NewUserData(4), slot);
            Type t = obj.GetType();
            while (!classes.ContainsKey(t)) t = t.BaseType ?? typeof(object);
            lua.RawGetInteger(LuaRegistry.Index, classes[t]);
            lua.SetMetaTable(-2);
            lua.PushCopy(-1);
            lua.RawSetInteger(-3, slot);
            lua.Remove(-2);
        }

        /// <summary>True when the value is a userdata this state made for a C# object.</summary>
        internal bool TryGetObject(Lua lua, int index, out object obj)
        {
            obj = null;
            if (lua.Type(index) != LuaType.UserData || !lua.GetMetaTable(index)) return false;
            bool ours = lua.GetField(-1, ".tolua") == LuaType.Boolean;
            lua.Pop(2);
            if (ours) obj = objects[Marshal.ReadInt32(lua.ToUserData(index))];
            return ours;
        }

        int Collect(IntPtr ptr)
        {
            int slot = Marshal.ReadInt32(LuaDLL.Of(ptr).ToUserData(1));
            object obj = objects[slot];
            int newest;
            if (obj != null && slotOf.TryGetValue(obj, out newest) && newest == slot) slotOf.Remove(obj);
            objects[slot] = null;
            freeSlots.Push(slot);
            return 0;
        }

        // ---- Lua functions in C#: one LuaFunction per Lua function while C# holds it ----

        internal LuaFunction ToFunction(Lua lua, int index)
        {
            index = lua.AbsIndex(index);
            lua.RawGetInteger(LuaRegistry.Index, funcsRef);
            lua.PushCopy(index);
            lua.RawGet(-2);
            LuaFunction func;
            if (lua.IsInteger(-1) && functions.TryGetValue((int)lua.ToInteger(-1), out func))
            {
                lua.Pop(2);
                func.count++;
                return func;
            }
            lua.Pop(1);
            lua.PushCopy(index);
            int r = lua.Ref(LuaRegistry.Index);
            lua.PushCopy(index);
            lua.PushInteger(r);
            lua.RawSet(-3);
            lua.Pop(1);
            func = new LuaFunction(this, r);
            functions[r] = func;
            return func;
        }

        internal void Release(LuaFunction func)
        {
            L.RawGetInteger(LuaRegistry.Index, funcsRef);
            L.RawGetInteger(LuaRegistry.Index, func.reference);
            L.PushNil();
            L.RawSet(-3);
            L.Pop(1);
            L.Unref(LuaRegistry.Index, func.reference);
            functions.Remove(func.reference);
        }

        internal void PushTraceback()
        {
            L.RawGetInteger(LuaRegistry.Index, tracebackRef);
        }

        int EventAdd(IntPtr ptr) { return EventOperation(ptr, EventOp.Add); }

        int EventSub(IntPtr ptr) { return EventOperation(ptr, EventOp.Sub); }

        int EventOperation(IntPtr ptr, EventOp op)
        {
            EventObject ev = (EventObject)ToLua.CheckObject(ptr, 1, typeof(EventObject));
            if (LuaDLL.lua_type(ptr, 2) != LuaTypes.LUA_TFUNCTION) return LuaDLL.luaL_throw(ptr, "a function must appear on the right hand side of += or -= on " + ev.name);
            ev.op = op;
            ev.func = ToLua.ToLuaFunction(ptr, 2);
            ToLua.PushObject(ptr, ev);
            return 1;
        }
    }
}
