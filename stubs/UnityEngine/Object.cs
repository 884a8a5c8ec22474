// Stand-in for UnityEngine.Object: the base of every engine object. A destroyed object compares
// equal to null and converts to false. Destroy takes effect at the end of the frame (or after
// the delay); DestroyImmediate at once. Instantiate deep-copies (see Instantiate.cs).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        static int s_NextInstanceId;

        /// <summary>Every object not yet destroyed (assets included); Resources.FindObjectsOfTypeAll reads it.</summary>
        internal static readonly HashSet<Object> s_Live = new HashSet<Object>(ReferenceEqualityComparer.Instance);

        int m_InstanceID;
        string m_Name = "";
        internal bool m_Destroyed;

        public Object()
        {
            m_InstanceID = ++s_NextInstanceId;
            s_Live.Add(this);
        }

        public string name
        {
            get { return GetName(); }
            set { SetName(value); }
        }
        internal virtual string GetName() { return m_Name; }
        internal virtual void SetName(string value) { m_Name = value ?? ""; }

        public HideFlags hideFlags { get; set; }

        public int GetInstanceID() { return m_InstanceID; }

        /// <summary>Used by clones made with MemberwiseClone: a fresh identity.</summary>
        internal void Reidentify()
        {
            m_InstanceID = ++s_NextInstanceId;
            m_Destroyed = false;
            s_Live.Add(this);
        }

        /// <summary>Marks the object destroyed (== null from now on) and forgets it.</summary>
        internal void MarkDestroyed()
        {
            m_Destroyed = true;
            s_Live.Remove(this);
        }

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.m_Destroyed; }

        public static bool operator ==(Object x, Object y)
        {
            bool xn = IsNull(x), yn = IsNull(y);
            if (xn || yn) return xn && yn;
            return ReferenceEquals(x, y);
        }
        public static bool operator !=(Object x, Object y) { return !(x == y); }
        public static implicit operator bool(Object exists) { return !IsNull(exists); }

        public override bool Equals(object other)
        {
            if (other == null) return IsNull(this);
            Object o = other as Object;
            return !ReferenceEquals(o, null) && this == o;
        }
        public override int GetHashCode() { return m_InstanceID; }
        public override string ToString() { return m_Destroyed ? "null" : name + " (" + GetType().FullName + ")"; }

        // ---- destruction ----
        public static void Destroy(Object obj) { Destroy(obj, 0f); }
        public static void Destroy(Object obj, float t)
        {
            if (IsNull(obj)) return;
            Headless.ScheduleDestroy(obj, t);
        }
        public static void DestroyImmediate(Object obj) { Lifecycle.DestroyNow(obj); }
        /// <summary>
        /// allowDestroyingAssets is ignored here and the object is destroyed either way, whereas
        /// Unity refuses to destroy an asset and logs an error unless this argument is true.
        /// </summary>
        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets) { Lifecycle.DestroyNow(obj); }

        /// <summary>Marks the object's root GameObject to survive scene loads.</summary>
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject;
            if (go == null && target is Component) go = ((Component)target).gameObject;
            if (go != null) go.transform.root.gameObject.m_DontDestroyOnLoad = true;
        }

        // ---- instantiation ----
        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Cloner.Clone(original, null, false, false, Vector3.zero, Quaternion.identity);
        }
        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return (T)Cloner.Clone(original, parent, false, false, Vector3.zero, Quaternion.identity);
        }
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object
        {
            return (T)Cloner.Clone(original, parent, worldPositionStays, false, Vector3.zero, Quaternion.identity);
        }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)Cloner.Clone(original, null, false, true, position, rotation);
        }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            return (T)Cloner.Clone(original, parent, false, true, position, rotation);
        }

        // ---- finding ----
        public static Object FindObjectOfType(Type type)
        {
            Object[] all = FindObjectsOfType(type);
            return all.Length > 0 ? all[0] : null;
        }
        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            Object[] all = FindObjectsOfType(typeof(T));
            T[] result = new T[all.Length];
            for (int i = 0; i < all.Length; i++) result[i] = (T)all[i];
            return result;
        }
        /// <summary>Scene objects of the type on active GameObjects, in hierarchy order; other loaded objects (not GameObjects or components) after.</summary>
        public static Object[] FindObjectsOfType(Type type)
        {
            var result = new List<Object>();
            foreach (GameObject root in Headless.Roots.ToArray())
                Collect(root, type, result);
            if (!typeof(Component).IsAssignableFrom(type) && type != typeof(GameObject))
            {
                foreach (Object o in s_Live)
                    if (type.IsInstanceOfType(o) && !(o is GameObject) && !(o is Component)) result.Add(o);
            }
            return result.ToArray();
        }
        static void Collect(GameObject go, Type type, List<Object> result)
        {
            if (!go.activeInHierarchy) return;
            if (type.IsInstanceOfType(go)) result.Add(go);
            foreach (Component c in go.m_Components)
                if (type.IsInstanceOfType(c)) result.Add(c);
            foreach (Transform child in go.transform.m_Children.ToArray())
                Collect(child.gameObject, type, result);
        }
    }
}
