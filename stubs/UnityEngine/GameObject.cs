// Stand-in for UnityEngine.GameObject: a named node holding components, always with a Transform.
// New GameObjects are scene roots. Prefab-like assets (built by the asset loaders) are made
// with GameObject.NewAsset: they are not in the scene, not found by Find and run no scripts
// until instantiated (or moved into the scene with PlaceInScene). Parenting under an asset makes
// the child part of the asset.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal Transform m_Transform;
        internal bool m_ActiveSelf = true;
        internal bool m_IsAsset;
        internal bool m_DontDestroyOnLoad;
        string m_Tag = "Untagged";
        int m_Layer;

        public GameObject() : this("New Game Object", false) { }
        public GameObject(string name) : this(name, false) { }
        public GameObject(string name, params Type[] components) : this(name, false)
        {
            foreach (Type t in components) AddComponent(t);
        }
        internal GameObject(string name, bool asset)
        {
            this.name = name;
            m_IsAsset = asset;
            m_Transform = new Transform();
            m_Transform.m_GameObject = this;
            m_Components.Add(m_Transform);
            if (!asset) Headless.Roots.Add(this);
        }

        /// <summary>For asset loaders: a GameObject outside the scene (a prefab's node).</summary>
        internal static GameObject NewAsset(string name) { return new GameObject(name, true); }

        /// <summary>For scene loading: turns an asset root into a live scene root, running Awake/OnEnable.</summary>
        internal void PlaceInScene()
        {
            if (!m_IsAsset) return;
            Lifecycle.SetAssetFlag(this, false);
            if (m_Transform.m_Parent == null) Headless.Roots.Add(this);
            Lifecycle.ActivateTree(this);
        }

        public GameObject gameObject { get { return this; } }
        public Transform transform { get { return m_Transform; } }

        public string tag
        {
            get { return m_Tag; }
            // Any string is accepted here, and null or empty becomes "Untagged"; Unity raises an
            // error for a tag that is not defined in the tag manager.
            set { m_Tag = string.IsNullOrEmpty(value) ? "Untagged" : value; }
        }
        /// <summary>
        /// This stub only compares strings, so an undefined tag simply gives false; Unity logs an
        /// error when the tag is not defined.
        /// </summary>
        public bool CompareTag(string tag) { return m_Tag == tag; }

        public int layer
        {
            get { return m_Layer; }
            // Any int is stored here; Unity only accepts layers 0 to 31 and logs an error
            // otherwise.
            set { m_Layer = value; }
        }

        public bool activeSelf { get { return m_ActiveSelf; } }
        /// <summary>Active itself and all its parents (and part of the scene, not an asset).</summary>
        public bool activeInHierarchy { get { return !m_IsAsset && ActiveChain; } }
        internal bool ActiveChain
        {
            get
            {
                for (Transform t = m_Transform; t != null; t = t.m_Parent)
                    if (!t.m_GameObject.m_ActiveSelf) return false;
                return true;
            }
        }
        /// <summary>The active flag the Find/GetComponentInChildren searches use (assets count as active here).</summary>
        internal bool SearchActive { get { return ActiveChain; } }

        public void SetActive(bool value)
        {
            // A destroyed GameObject quietly ignores SetActive in this stub; in Unity, using a
            // destroyed GameObject throws MissingReferenceException.
            if (m_ActiveSelf == value || m_Destroyed) return;
            bool was = activeInHierarchy;
            m_ActiveSelf = value;
            bool now = activeInHierarchy;
            if (!was && now) Lifecycle.ActivateTree(this);
            else if (was && !now) Lifecycle.DeactivateTree(this);
        }

        // ---- components ----
        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type componentType)
        {
            if (componentType == null || !typeof(Component).IsAssignableFrom(componentType) || componentType.IsAbstract)
            {
                Debug.LogError("AddComponent: " + componentType + " is not a component type that can be added");
                return null;
            }
            if (componentType == typeof(Transform)) return m_Transform;
            foreach (RequireComponent req in componentType.GetCustomAttributes(typeof(RequireComponent), true))
            {
                foreach (Type r in new[] { req.m_Type0, req.m_Type1, req.m_Type2 })
                    if (r != null && !r.IsAbstract && GetComponent(r) == null) AddComponent(r);
            }
            Component c = AddComponentRaw(componentType);
            Lifecycle.AwakeAndEnable(c);
            return c;
        }
        /// <summary>Adds the component without running anything on it (Instantiate and loaders use it).</summary>
        internal Component AddComponentRaw(Type componentType)
        {
            Component c = (Component)Activator.CreateInstance(componentType, true);
            c.m_GameObject = this;
            m_Components.Add(c);
            Headless.RegisterScript(c);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in m_Components)
                if (c is T) return (T)(object)c;
            return default(T);
        }
        public Component GetComponent(Type type)
        {
            foreach (Component c in m_Components)
                if (type.IsInstanceOfType(c)) return c;
            return null;
        }
        /// <summary>By class name (short or full).</summary>
        public Component GetComponent(string type)
        {
            foreach (Component c in m_Components)
                for (Type t = c.GetType(); t != null && t != typeof(Object); t = t.BaseType)
                    if (t.Name == type || t.FullName == type) return c;
            return null;
        }
        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            GetComponents(list);
            return list.ToArray();
        }
        public void GetComponents<T>(List<T> results)
        {
            results.Clear();
            foreach (Component c in m_Components)
                if (c is T) results.Add((T)(object)c);
        }
        public Component[] GetComponents(Type type)
        {
            var list = new List<Component>();
            foreach (Component c in m_Components)
                if (type.IsInstanceOfType(c)) list.Add(c);
            return list.ToArray();
        }

        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
        public T GetComponentInChildren<T>(bool includeInactive)
        {
            Component c = GetComponentInChildren(typeof(T), includeInactive);
            return c == null ? default(T) : (T)(object)c;
        }
        public Component GetComponentInChildren(Type type) { return GetComponentInChildren(type, false); }
        public Component GetComponentInChildren(Type type, bool includeInactive)
        {
            if (!includeInactive && !SearchActive) return null;
            Component c = GetComponent(type);
            if (c != null) return c;
            foreach (Transform child in m_Transform.m_Children)
            {
                c = child.m_GameObject.GetComponentInChildren(type, includeInactive);
                if (c != null) return c;
            }
            return null;
        }

        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var list = new List<T>();
            GetComponentsInChildren(includeInactive, list);
            return list.ToArray();
        }
        public void GetComponentsInChildren<T>(List<T> results) { GetComponentsInChildren(false, results); }
        public void GetComponentsInChildren<T>(bool includeInactive, List<T> results)
        {
            results.Clear();
            CollectInChildren(includeInactive, results);
        }
        void CollectInChildren<T>(bool includeInactive, List<T> results)
        {
            if (!includeInactive && !SearchActive) return;
            foreach (Component c in m_Components)
                if (c is T) results.Add((T)(object)c);
            foreach (Transform child in m_Transform.m_Children)
                child.m_GameObject.CollectInChildren(includeInactive, results);
        }
        public Component[] GetComponentsInChildren(Type type) { return GetComponentsInChildren(type, false); }
        public Component[] GetComponentsInChildren(Type type, bool includeInactive)
        {
            var list = new List<Component>();
            CollectInChildren(includeInactive, list);
            list.RemoveAll(c => !type.IsInstanceOfType(c));
            return list.ToArray();
        }

        public T GetComponentInParent<T>()
        {
            Component c = GetComponentInParent(typeof(T));
            return c == null ? default(T) : (T)(object)c;
        }
        public Component GetComponentInParent(Type type)
        {
            for (Transform t = m_Transform; t != null; t = t.m_Parent)
            {
                if (!t.m_GameObject.SearchActive) continue;
                Component c = t.m_GameObject.GetComponent(type);
                if (c != null) return c;
            }
            return null;
        }
        public T[] GetComponentsInParent<T>() { return GetComponentsInParent<T>(false); }
        public T[] GetComponentsInParent<T>(bool includeInactive)
        {
            var list = new List<T>();
            for (Transform t = m_Transform; t != null; t = t.m_Parent)
            {
                if (!includeInactive && !t.m_GameObject.SearchActive) continue;
                foreach (Component c in t.m_GameObject.m_Components)
                    if (c is T) list.Add((T)(object)c);
            }
            return list.ToArray();
        }

        // ---- messages ----
        public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool received = Lifecycle.Deliver(this, methodName, value);
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        public void BroadcastMessage(string methodName) { BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver); }
        public void BroadcastMessage(string methodName, object parameter) { BroadcastMessage(methodName, parameter, SendMessageOptions.RequireReceiver); }
        public void BroadcastMessage(string methodName, SendMessageOptions options) { BroadcastMessage(methodName, null, options); }
        public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
        {
            bool received = Broadcast(this, methodName, parameter);
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
        }
        static bool Broadcast(GameObject go, string methodName, object parameter)
        {
            bool received = Lifecycle.Deliver(go, methodName, parameter);
            foreach (Transform child in go.m_Transform.m_Children.ToArray())
                received |= Broadcast(child.m_GameObject, methodName, parameter);
            return received;
        }

        public void SendMessageUpwards(string methodName) { SendMessageUpwards(methodName, null, SendMessageOptions.RequireReceiver); }
        public void SendMessageUpwards(string methodName, object value) { SendMessageUpwards(methodName, value, SendMessageOptions.RequireReceiver); }
        public void SendMessageUpwards(string methodName, SendMessageOptions options) { SendMessageUpwards(methodName, null, options); }
        public void SendMessageUpwards(string methodName, object value, SendMessageOptions options)
        {
            bool received = false;
            for (Transform t = m_Transform; t != null; t = t.m_Parent)
                received |= Lifecycle.Deliver(t.m_GameObject, methodName, value);
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        // ---- finding ----
        /// <summary>An active GameObject by name, or by path ("a/b/c"; a leading '/' means from a root):
        /// as in Unity, a path's first object must be active, the rest is found as Transform.Find
        /// does, active or not.</summary>
        public static GameObject Find(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            if (name.IndexOf('/') < 0)
            {
                foreach (GameObject root in Headless.Roots.ToArray())
                {
                    GameObject found = FindByName(root, name);
                    if (found != null) return found;
                }
                return null;
            }
            bool fromRoot = name[0] == '/';
            string path = name.TrimStart('/');
            int slash = path.IndexOf('/');
            string first = slash < 0 ? path : path.Substring(0, slash);
            string rest = slash < 0 ? "" : path.Substring(slash + 1);
            var candidates = new List<GameObject>();
            foreach (GameObject root in Headless.Roots.ToArray())
            {
                if (fromRoot) { if (root.name == first && root.activeInHierarchy) candidates.Add(root); }
                else CollectNamed(root, first, candidates);
            }
            foreach (GameObject c in candidates)
            {
                if (rest.Length == 0) return c;
                Transform t = c.m_Transform.Find(rest);
                if (t != null) return t.m_GameObject;
            }
            return null;
        }
        static GameObject FindByName(GameObject go, string name)
        {
            if (!go.activeInHierarchy) return null;
            if (go.name == name) return go;
            foreach (Transform child in go.m_Transform.m_Children)
            {
                GameObject found = FindByName(child.m_GameObject, name);
                if (found != null) return found;
            }
            return null;
        }
        static void CollectNamed(GameObject go, string name, List<GameObject> result)
        {
            if (!go.activeInHierarchy) return;
            if (go.name == name) result.Add(go);
            foreach (Transform child in go.m_Transform.m_Children)
                CollectNamed(child.m_GameObject, name, result);
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            GameObject[] all = FindGameObjectsWithTag(tag);
            return all.Length > 0 ? all[0] : null;
        }
        public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }
        /// <summary>
        /// An undefined tag just finds nothing here (FindGameObjectWithTag then gives null); Unity
        /// throws a UnityException for a tag that is not defined.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            var result = new List<GameObject>();
            foreach (GameObject root in Headless.Roots.ToArray())
                CollectTagged(root, tag, result);
            return result.ToArray();
        }
        static void CollectTagged(GameObject go, string tag, List<GameObject> result)
        {
            if (!go.activeInHierarchy) return;
            if (go.m_Tag == tag) result.Add(go);
            foreach (Transform child in go.m_Transform.m_Children)
                CollectTagged(child.m_GameObject, tag, result);
        }
    }
}
