// Part of the engine stand-in (no Unity counterpart): the driver that the player program and the
// tests call in place of the engine's main loop.
//   Headless.Init(assetsPath, persistentDataPath)  resets the world and sets Application's paths
//   Headless.Step() / RunFrames(n)                  one frame = 1/60 s: Start, FixedUpdate,
//       Update, Invoke timers, coroutines, LateUpdate, end-of-frame coroutines, due Destroys
//   Headless.Quit()                                 OnApplicationQuit, then OnDisable/OnDestroy of
//       every live object; PlayerPrefs are saved
//   Headless.Log                                    every Debug.Log* line ("Warning: ...", "Error: ...")
//   Headless.Echo                                   optional writer that also gets each log line
//   Headless.QuitRequested                          set by Application.Quit()
// Other parts of the stand-in use Roots (the scene's root GameObjects, in order),
// UnloadScene() (destroys the roots not marked DontDestroyOnLoad), and three internal hooks for
// engine systems that are not components: FrameStart (after time advances, before Start/Update:
// e.g. input for this frame), FixedStep (after each round of FixedUpdate: e.g. physics and
// trigger messages), FrameEnd (after end-of-frame destroys: e.g. clearing one-frame key presses).
// Components of the stand-in that need per-frame work can simply declare Update/FixedUpdate.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Headless
    {
        public static readonly List<string> Log = new List<string>();
        public static TextWriter Echo;
        public static bool QuitRequested;

        internal static readonly List<GameObject> Roots = new List<GameObject>();
        static readonly List<Component> s_Scripts = new List<Component>();
        static readonly List<KeyValuePair<Object, float>> s_PendingDestroy = new List<KeyValuePair<Object, float>>();
        static readonly object s_LogLock = new object();
        [ThreadStatic] static int s_LogDepth;

        internal static Action FrameStart;
        internal static Action FixedStep;
        internal static Action FrameEnd;
        internal static Action WorldReset;

        public static void Init(string assetsPath, string persistentDataPath)
        {
            foreach (Object o in new List<Object>(Object.s_Live)) o.MarkDestroyed();
            Roots.Clear();
            s_Scripts.Clear();
            s_PendingDestroy.Clear();
            Coroutines.Reset();
            Invokes.Reset();
            Time.Reset();
            Random.InitState(0);
            Application.SetPaths(assetsPath, persistentDataPath);
            PlayerPrefs.Reset();
            lock (s_LogLock) Log.Clear();
            QuitRequested = false;
            if (WorldReset != null) WorldReset();
        }

        public static void RunFrames(int n)
        {
            for (int i = 0; i < n; i++) Step();
        }

        public static void Step()
        {
            Time.BeginFrame();
            if (FrameStart != null) FrameStart();
            Component[] scripts = s_Scripts.ToArray();

            foreach (Component c in scripts)
            {
                if (c.m_Started || !Ready(c)) continue;
                c.m_Started = true;
                Lifecycle.Call(c, ScriptInfo.Get(c.GetType()).Start);
            }

            while (Time.NextFixedStep())
            {
                Time.InFixedUpdate = true;
                try
                {
                    RunPhase(scripts, i => i.FixedUpdate);
                    if (FixedStep != null) FixedStep();
                }
                finally { Time.InFixedUpdate = false; }
            }

            RunPhase(scripts, i => i.Update);
            Invokes.Run();
            Coroutines.RunAfterUpdate();
            RunPhase(scripts, i => i.LateUpdate);
            Coroutines.RunEndOfFrame();
            RunDueDestroys();
            s_Scripts.RemoveAll(c => c.m_Destroyed);
            if (FrameEnd != null) FrameEnd();
        }

        static bool Ready(Component c) { return !c.m_Destroyed && c.m_EnableCalled; }

        static void RunPhase(Component[] scripts, Func<ScriptInfo, System.Reflection.MethodInfo> pick)
        {
            foreach (Component c in scripts)
            {
                if (!c.m_Started || !Ready(c)) continue;
                System.Reflection.MethodInfo m = pick(ScriptInfo.Get(c.GetType()));
                if (m != null) Lifecycle.Call(c, m);
            }
        }

        public static void Quit()
        {
            foreach (GameObject root in Roots.ToArray()) SendQuit(root);
            foreach (GameObject root in Roots.ToArray()) Lifecycle.DestroyNow(root);
            PlayerPrefs.SaveIfLoaded();
        }
        static void SendQuit(GameObject go)
        {
            foreach (Component c in go.m_Components.ToArray())
                if (c.m_Awoken) Lifecycle.Call(c, ScriptInfo.Get(c.GetType()).OnApplicationQuit);
            foreach (Transform child in go.m_Transform.m_Children.ToArray()) SendQuit(child.m_GameObject);
        }

        /// <summary>Scene change: destroys every root not marked DontDestroyOnLoad.</summary>
        internal static void UnloadScene()
        {
            foreach (GameObject root in Roots.ToArray())
                if (!root.m_DontDestroyOnLoad) Lifecycle.DestroyNow(root);
        }

        internal static void RegisterScript(Component c)
        {
            if (ScriptInfo.Get(c.GetType()).HasFrameMethods) s_Scripts.Add(c);
        }

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            s_PendingDestroy.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
        }

        static void RunDueDestroys()
        {
            for (int guard = 0; guard < 100; guard++)
            {
                var due = new List<Object>();
                for (int i = s_PendingDestroy.Count - 1; i >= 0; i--)
                {
                    if (s_PendingDestroy[i].Value > Time.time + 1E-6f) continue;
                    due.Insert(0, s_PendingDestroy[i].Key);
                    s_PendingDestroy.RemoveAt(i);
                }
                if (due.Count == 0) return;
                foreach (Object o in due) Lifecycle.DestroyNow(o);
            }
        }

        internal static void Write(LogType type, object message)
        {
            string text;
            string stack = "";
            Exception ex = message as Exception;
            if (ex != null)
            {
                text = ex.GetType().Name + ": " + ex.Message;
                stack = ex.StackTrace ?? "";
            }
            else text = message == null ? "Null" : message.ToString();
            string line = type == LogType.Log ? text : type + ": " + text;
            lock (s_LogLock)
            {
                Log.Add(line);
                if (Echo != null) Echo.WriteLine(ex != null ? line + "\n" + stack : line);
            }
            if (s_LogDepth > 0) return;
            s_LogDepth++;
            try { Application.RaiseLog(text, stack, type); }
            finally { s_LogDepth--; }
        }
    }
}
