// Part of the engine stand-in: what Object.Instantiate does. A GameObject (or a component's
// GameObject) is deep-copied with its children and components; the copy is a live scene object
// and its scripts get Awake (and OnEnable when active) at once, Start before their first Update.
// Fields are copied as the engine serializes them:
//  - game scripts: public fields and [SerializeField] fields, not [NonSerialized], not readonly;
//  - the stand-ins' own components (this assembly): every instance field except delegates and
//    collections other than arrays and List<T>;
//  - values and strings are copied; arrays, List<T> and [Serializable] plain classes are copied
//    element by element; a reference to an engine object INSIDE the copied hierarchy points to
//    its copy, one outside is kept; other references (dictionaries, delegates...) are not copied
//    for scripts, which keep what their constructor set.
// Any other Object (a material, a ScriptableObject...) is copied field by field, name + "(Clone)".
#pragma warning disable SYSLIB0050
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Cloner
    {
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly object Skip = new object();
        static readonly MethodInfo s_MemberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

        public static Object Clone(Object original, Transform parent, bool worldPositionStays, bool setPose, Vector3 position, Quaternion rotation)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject;
            if (source == null && original is Component) source = ((Component)original).gameObject;
            if (source == null) return ClonePlain(original);

            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject copy = CopyTree(source, map);
            foreach (var pair in new List<KeyValuePair<Object, Object>>(map))
            {
                Component from = pair.Key as Component;
                if (from != null && !(from is Transform)) CopyFields(from, pair.Value, map);
            }
            copy.name = source.name + "(Clone)";

            Transform t = copy.m_Transform;
            if (parent != null)
            {
                Vector3 wp = source.m_Transform.position;
                Quaternion wr = source.m_Transform.rotation;
                t.m_Parent = parent;
                parent.m_Children.Add(t);
                Lifecycle.SetAssetFlag(copy, parent.m_GameObject.m_IsAsset);
                if (worldPositionStays && !setPose)
                {
                    t.position = wp;
                    t.rotation = wr;
                }
            }
            else
            {
                t.m_LocalPosition = source.m_Transform.position;
                t.m_LocalRotation = source.m_Transform.rotation;
                Lifecycle.SetAssetFlag(copy, false);
                Headless.Roots.Add(copy);
            }
            if (setPose)
            {
                t.position = position;
                t.rotation = rotation;
            }
            Lifecycle.ActivateTree(copy);

            return original is Component ? map[original] : copy;
        }

        static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name, true);
            copy.m_ActiveSelf = source.m_ActiveSelf;
            copy.tag = source.tag;
            copy.layer = source.layer;
            copy.hideFlags = source.hideFlags;
            map[source] = copy;

            Transform st = source.m_Transform, ct = copy.m_Transform;
            ct.m_LocalPosition = st.m_LocalPosition;
            ct.m_LocalRotation = st.m_LocalRotation;
            ct.m_LocalScale = st.m_LocalScale;
            map[st] = ct;

            foreach (Component c in source.m_Components)
            {
                if (c is Transform || c.m_Destroyed) continue;
                Component cc = copy.AddComponentRaw(c.GetType());
                Behaviour b = c as Behaviour;
                if (b != null) ((Behaviour)cc).m_Enabled = b.m_Enabled;
                map[c] = cc;
            }
            foreach (Transform child in st.m_Children)
            {
                GameObject childCopy = CopyTree(child.m_GameObject, map);
                childCopy.m_Transform.m_Parent = ct;
                ct.m_Children.Add(childCopy.m_Transform);
            }
            return copy;
        }

        static bool IsCoreType(Type t)
        {
            return t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour)
                || t == typeof(Transform) || t == typeof(GameObject) || t == typeof(object);
        }

        static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != null && !IsCoreType(t); t = t.BaseType)
            {
                bool standIn = t.Assembly == typeof(Object).Assembly;
                foreach (FieldInfo f in t.GetFields(Fields))
                {
                    if (f.IsLiteral || (f.Attributes & FieldAttributes.NotSerialized) != 0) continue;
                    if (!standIn && (f.IsInitOnly || !(f.IsPublic || f.IsDefined(typeof(SerializeField), true)))) continue;
                    object value = CopyValue(f.GetValue(from), map, standIn, 0);
                    if (value != Skip) f.SetValue(to, value);
                }
            }
        }

        static object CopyValue(object value, Dictionary<Object, Object> map, bool standIn, int depth)
        {
            // A null field of a game script stays null in the clone here; Unity's serializer gives
            // an empty array or List<T> for a null one, and a new instance for a null
            // [Serializable] class field.
            if (value == null) return null;
            Object uo = value as Object;
            if (!ReferenceEquals(uo, null))
            {
                Object mapped;
                return map.TryGetValue(uo, out mapped) ? mapped : uo;
            }
            Type vt = value.GetType();
            if (vt.IsValueType || value is string) return value;
            if (value is Delegate) return Skip;
            if (depth > 7) return standIn ? value : Skip;
            Array array = value as Array;
            if (array != null)
            {
                Array copy = Array.CreateInstance(vt.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    object v = CopyValue(array.GetValue(i), map, standIn, depth + 1);
                    if (v != Skip) copy.SetValue(v, i);
                }
                return copy;
            }
            if (vt.IsGenericType && vt.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList copy = (IList)Activator.CreateInstance(vt);
                foreach (object item in (IList)value)
                {
                    object v = CopyValue(item, map, standIn, depth + 1);
                    copy.Add(v == Skip ? null : v);
                }
                return copy;
            }
            bool plainSerializable = (vt.Attributes & TypeAttributes.Serializable) != 0 && !(value is IEnumerable)
                && (vt.Namespace == null || !vt.Namespace.StartsWith("System", StringComparison.Ordinal));
            if (plainSerializable)
            {
                object copy = vt.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                    ? Activator.CreateInstance(vt, true)
                    : RuntimeHelpers.GetUninitializedObject(vt);
                for (Type t = vt; t != null && t != typeof(object); t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(Fields))
                    {
                        if (f.IsLiteral || (f.Attributes & FieldAttributes.NotSerialized) != 0) continue;
                        if (!standIn && (f.IsInitOnly || !(f.IsPublic || f.IsDefined(typeof(SerializeField), true)))) continue;
                        object v = CopyValue(f.GetValue(value), map, standIn, depth + 1);
                        if (v != Skip) f.SetValue(copy, v);
                    }
                return copy;
            }
            return standIn && !(value is IEnumerable) ? value : Skip;
        }

        /// <summary>Non-GameObject objects: a field-by-field copy (arrays copied), with a new identity.</summary>
        static Object ClonePlain(Object original)
        {
            // Unity copies a ScriptableObject's serialized fields, lists included, into the new
            // object. This stub makes a memberwise copy in which only arrays are cloned, so a
            // List<T> or other reference field is shared by the original and the clone.
            Object copy = (Object)s_MemberwiseClone.Invoke(original, null);
            copy.Reidentify();
            for (Type t = copy.GetType(); t != null && t != typeof(Object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(Fields))
                {
                    Array a = f.GetValue(copy) as Array;
                    if (a != null && !f.IsInitOnly) f.SetValue(copy, a.Clone());
                }
            copy.name = original.name + "(Clone)";
            return copy;
        }
    }
}
