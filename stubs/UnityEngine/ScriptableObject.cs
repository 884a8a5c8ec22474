// Stand-in for UnityEngine.ScriptableObject: a data object not attached to a GameObject.
// CreateInstance runs its Awake and OnEnable.
using System;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }

        public static ScriptableObject CreateInstance(Type type)
        {
            if (type == null || !typeof(ScriptableObject).IsAssignableFrom(type) || type.IsAbstract)
            {
                Debug.LogError("ScriptableObject.CreateInstance: " + type + " is not a ScriptableObject type");
                return null;
            }
            var so = (ScriptableObject)Activator.CreateInstance(type, true);
            ScriptInfo info = ScriptInfo.Get(type);
            Lifecycle.Call(so, info.Awake);
            Lifecycle.Call(so, info.OnEnable);
            return so;
        }

        public static ScriptableObject CreateInstance(string className)
        {
            foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
                foreach (Type t in asm.GetTypes())
                    if ((t.Name == className || t.FullName == className) && typeof(ScriptableObject).IsAssignableFrom(t))
                        return CreateInstance(t);
            Debug.LogError("Instance of " + className + " couldn't be created because there is no script with that name.");
            return null;
        }
    }
}
