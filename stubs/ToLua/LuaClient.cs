// Stand-in for tolua's LuaClient, the MonoBehaviour the game's Client derives from. Its start
// order: Awake installs the file loader, opens the Lua state and binds the project's wrap classes
// (the project's generated LuaBinder.Bind, looked up by name since the project is built after the
// stand-ins), then OnLoadFinished starts the state and StartMain runs Main.lua and calls its Main.
using System;
using System.Reflection;
using UnityEngine;

namespace LuaInterface
{
    public class LuaClient : MonoBehaviour
    {
        public static LuaClient Instance { get; protected set; }

        protected LuaState luaState;
        protected LuaFunction levelLoaded;

        protected virtual LuaFileUtils InitLoader()
        {
            return LuaFileUtils.Instance;
        }

        protected virtual void Awake()
        {
            Instance = this;
            InitLoader();
            luaState = new LuaState();
            Bind();
            OnLoadFinished();
        }

        void Bind()
        {
            Type binder = GetType().Assembly.GetType("LuaBinder");
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
            {
                if (binder == null) binder = a.GetType("LuaBinder");
            }
            MethodInfo bind = binder?.GetMethod("Bind", new[] { typeof(LuaState) });
            if (bind != null) bind.Invoke(null, new object[] { luaState });
        }

        protected virtual void OnLoadFinished()
        {
            luaState.Start();
            StartMain();
        }

        protected virtual void StartMain()
        {
            luaState.DoFile("Main.lua");
            levelLoaded = luaState.GetFunction("OnLevelWasLoaded");
            CallMain();
        }

        protected void CallMain()
        {
            LuaFunction main = luaState.GetFunction("Main");
            main.Call();
            main.Dispose();
        }

        public static LuaState GetMainState()
        {
            return Instance != null ? Instance.luaState : null;
        }

        /// <summary>Closes the Lua state; the client is no longer the instance.</summary>
        public virtual void Destroy()
        {
            if (levelLoaded != null) levelLoaded.Dispose();
            levelLoaded = null;
            if (luaState != null) luaState.Dispose();
            luaState = null;
            if (Instance == this) Instance = null;
        }

        protected virtual void OnApplicationQuit()
        {
            Destroy();
        }
    }
}
