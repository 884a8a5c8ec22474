// Part of the engine stand-in (no Unity counterpart): the script lifecycle. Finds the message
// methods (Awake, OnEnable, Start, Update, ...) by name through reflection, as the engine does,
// and runs them: Awake and OnEnable when a component becomes active, OnDisable/OnDestroy when it
// stops, and messages by name for SendMessage. An exception in a script is logged and the game
// goes on, as in the player.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal sealed class ScriptInfo
    {
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Dictionary<Type, ScriptInfo> s_Cache = new Dictionary<Type, ScriptInfo>();
        static readonly Dictionary<KeyValuePair<Type, string>, List<MethodInfo>> s_Messages = new Dictionary<KeyValuePair<Type, string>, List<MethodInfo>>();

        public MethodInfo Awake, OnEnable, Start, Update, LateUpdate, FixedUpdate, OnDisable, OnDestroy, OnApplicationQuit, OnApplicationPause;

        public bool HasFrameMethods { get { return Start != null || Update != null || LateUpdate != null || FixedUpdate != null; } }

        public static ScriptInfo Get(Type t)
        {
            ScriptInfo info;
            if (s_Cache.TryGetValue(t, out info)) return info;
            info = new ScriptInfo
            {
                Awake = Find(t, "Awake", 0),
                OnEnable = Find(t, "OnEnable", 0),
                Start = Find(t, "Start", 0),
                Update = Find(t, "Update", 0),
                LateUpdate = Find(t, "LateUpdate", 0),
                FixedUpdate = Find(t, "FixedUpdate", 0),
                OnDisable = Find(t, "OnDisable", 0),
                OnDestroy = Find(t, "OnDestroy", 0),
                OnApplicationQuit = Find(t, "OnApplicationQuit", 0),
                OnApplicationPause = Find(t, "OnApplicationPause", 1),
            };
            s_Cache[t] = info;
            return info;
        }

        /// <summary>The most derived instance method of that name and parameter count, any visibility.</summary>
        public static MethodInfo Find(Type t, string name, int paramCount)
        {
            for (; t != null && t != typeof(Object); t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(Flags))
                    if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length == paramCount) return m;
            return null;
        }

        /// <summary>Instance methods of that name with 0 or 1 parameters, most derived first.</summary>
        public static List<MethodInfo> Messages(Type type, string name)
        {
            var key = new KeyValuePair<Type, string>(type, name);
            List<MethodInfo> list;
            if (s_Messages.TryGetValue(key, out list)) return list;
            list = new List<MethodInfo>();
            for (Type t = type; t != null && t != typeof(Object); t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(Flags))
                    if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1) list.Add(m);
            s_Messages[key] = list;
            return list;
        }
    }

    internal static class Lifecycle
    {
        /// <summary>Runs a script method, logging (not throwing) its exception. A returned IEnumerator runs as a coroutine.</summary>
        public static object Call(Object target, MethodInfo method, params object[] args)
        {
            if (method == null) return null;
            try
            {
                object result = method.Invoke(target, args.Length == 0 ? null : args);
                IEnumerator routine = result as IEnumerator;
                MonoBehaviour mb = target as MonoBehaviour;
                // Any method whose result is an IEnumerator is started here as a coroutine, Awake
                // included, while Unity does not run Awake as a coroutine.
                if (routine != null && mb != null) mb.StartCoroutine(routine);
                return result;
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
                return null;
            }
        }

        /// <summary>Awake (once) when the GameObject is active, then OnEnable when also enabled.</summary>
        public static void AwakeAndEnable(Component c)
        {
            if (c.m_Destroyed || c is Transform || c.m_GameObject == null || !c.m_GameObject.activeInHierarchy) return;
            ScriptInfo info = ScriptInfo.Get(c.GetType());
            if (!c.m_Awoken)
            {
                c.m_Awoken = true;
                Call(c, info.Awake);
                if (c.m_Destroyed || !c.m_GameObject.activeInHierarchy) return;
            }
            if (!c.m_EnableCalled && c.LifecycleEnabled)
            {
                c.m_EnableCalled = true;
                Call(c, info.OnEnable);
            }
        }

        /// <summary>OnDisable if OnEnable ran.</summary>
        public static void Disable(Component c)
        {
            if (!c.m_EnableCalled) return;
            c.m_EnableCalled = false;
            Call(c, ScriptInfo.Get(c.GetType()).OnDisable);
        }

        /// <summary>After go became active in the hierarchy: Awake/OnEnable down the tree, in order.</summary>
        public static void ActivateTree(GameObject go)
        {
            if (go.m_Destroyed || !go.activeInHierarchy) return;
            foreach (Component c in go.m_Components.ToArray()) AwakeAndEnable(c);
            foreach (Transform child in go.m_Transform.m_Children.ToArray()) ActivateTree(child.m_GameObject);
        }

        /// <summary>After go stopped being active in the hierarchy: OnDisable down the tree; its coroutines stop.</summary>
        public static void DeactivateTree(GameObject go)
        {
            foreach (Component c in go.m_Components.ToArray())
            {
                Disable(c);
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null) Coroutines.StopAll(mb);
            }
            foreach (Transform child in go.m_Transform.m_Children.ToArray())
                if (child.m_GameObject.m_ActiveSelf) DeactivateTree(child.m_GameObject);
        }

        public static void SetAssetFlag(GameObject go, bool asset)
        {
            go.m_IsAsset = asset;
            foreach (Transform child in go.m_Transform.m_Children) SetAssetFlag(child.m_GameObject, asset);
        }

        /// <summary>Calls the named method on every MonoBehaviour of an active GameObject; true when one had it.</summary>
        public static bool Deliver(GameObject go, string methodName, object value)
        {
            if (go.m_Destroyed || !go.activeInHierarchy) return false;
            bool received = false;
            foreach (Component c in go.m_Components.ToArray())
            {
                if (!(c is MonoBehaviour) || c.m_Destroyed) continue;
                MethodInfo chosen = null;
                foreach (MethodInfo m in ScriptInfo.Messages(c.GetType(), methodName))
                {
                    ParameterInfo[] ps = m.GetParameters();
                    if (ps.Length == 1 && (value == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(value)))
                    {
                        chosen = m;
                        break;
                    }
                    if (ps.Length == 0 && chosen == null) chosen = m;
                    else if (ps.Length == 1 && value == null && chosen == null) chosen = m;
                }
                if (chosen == null) continue;
                received = true;
                ParameterInfo[] cps = chosen.GetParameters();
                if (cps.Length == 0) Call(c, chosen);
                else Call(c, chosen, value ?? (cps[0].ParameterType.IsValueType ? Activator.CreateInstance(cps[0].ParameterType) : null));
            }
            return received;
        }

        // ---- destruction ----
        public static void DestroyNow(Object obj)
        {
            if (ReferenceEquals(obj, null) || obj.m_Destroyed) return;
            GameObject go = obj as GameObject;
            if (go != null) { DestroyGameObject(go); return; }
            if (obj is Transform)
            {
                Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
                return;
            }
            Component c = obj as Component;
            if (c != null) { DestroyComponent(c); return; }
            ScriptableObject so = obj as ScriptableObject;
            if (so != null)
            {
                ScriptInfo info = ScriptInfo.Get(so.GetType());
                Call(so, info.OnDisable);
                Call(so, info.OnDestroy);
            }
            obj.MarkDestroyed();
        }

        static void DestroyComponent(Component c)
        {
            Disable(c);
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null) { Coroutines.StopAll(mb); Invokes.CancelAll(mb); }
            if (c.m_Awoken) Call(c, ScriptInfo.Get(c.GetType()).OnDestroy);
            if (c.m_GameObject != null) c.m_GameObject.m_Components.Remove(c);
            c.MarkDestroyed();
        }

        static void DestroyGameObject(GameObject go)
        {
            if (go.activeInHierarchy) DeactivateTree(go);
            CallOnDestroy(go);
            Transform t = go.m_Transform;
            if (t.m_Parent != null) t.m_Parent.m_Children.Remove(t);
            else Headless.Roots.Remove(go);
            MarkTree(go);
        }

        static void CallOnDestroy(GameObject go)
        {
            foreach (Component c in go.m_Components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null) { Coroutines.StopAll(mb); Invokes.CancelAll(mb); }
                if (c.m_Awoken && !c.m_Destroyed) Call(c, ScriptInfo.Get(c.GetType()).OnDestroy);
            }
            foreach (Transform child in go.m_Transform.m_Children.ToArray()) CallOnDestroy(child.m_GameObject);
        }

        static void MarkTree(GameObject go)
        {
            foreach (Component c in go.m_Components) c.MarkDestroyed();
            foreach (Transform child in go.m_Transform.m_Children) MarkTree(child.m_GameObject);
            go.MarkDestroyed();
        }
    }
}
