// Stand-in for tolua's LuaFunction: a Lua function held from C# (a registry reference), called
// either at once (Call) or by pushing arguments between BeginPCall and PCall. A Lua error becomes
// an exception carrying Lua's message and traceback.
using System;
using System.Collections.Generic;
using KeraLua;

namespace LuaInterface
{
    public class LuaFunction : IDisposable
    {
        internal LuaState state;
        internal readonly int reference;
        internal int count = 1;
        // Per open BeginPCall: the stack top before it, which is also where the traceback handler sits.
        readonly Stack<int> frames = new Stack<int>();

        internal LuaFunction(LuaState state, int reference)
        {
            this.state = state;
            this.reference = reference;
        }

        Lua L
        {
            get
            {
                if (state == null || state.L == null) throw new ObjectDisposedException("LuaFunction", "its LuaState is closed");
                return state.L;
            }
        }

        public void BeginPCall()
        {
            Lua lua = L;
            frames.Push(lua.GetTop());
            state.PushTraceback();
            lua.RawGetInteger(LuaRegistry.Index, reference);
        }

        public void Push(long value) { L.PushInteger(value); }

        public void Push(double value) { L.PushNumber(value); }

        public void Push(bool value) { L.PushBoolean(value); }

        public void Push(string value) { LuaDLL.lua_pushstring(L.Handle, value); }

        public void Push(object value) { ToLua.Push(L.Handle, value); }

        /// <summary>Calls with the arguments pushed since BeginPCall; results stay on the stack until EndPCall.</summary>
        public void PCall()
        {
            Lua lua = L;
            int top = frames.Peek();
            int argCount = lua.GetTop() - top - 2;
            if (lua.PCall(argCount, -1, top + 1) != LuaStatus.OK)
            {
                string error = lua.ToString(-1);
                lua.SetTop(frames.Pop());
                throw new Exception(error);
            }
        }

        public void EndPCall()
        {
            if (frames.Count > 0) L.SetTop(frames.Pop());
        }

        /// <summary>Inside BeginPCall/EndPCall, the same as PCall; else a call without arguments.</summary>
        public void Call()
        {
            if (frames.Count > 0)
            {
                PCall();
                return;
            }
            BeginPCall();
            PCall();
            EndPCall();
        }

        /// <summary>Each C# holder (every ToLuaFunction or GetFunction that returned this) disposes once.</summary>
        public void Dispose()
        {
            if (--count > 0 || state == null || state.L == null) return;
            state.Release(this);
            state = null;
        }
    }
}
