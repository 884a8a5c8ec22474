// Stand-in for UnityEngine.MonoBehaviour: the base of game scripts. Lifecycle messages are found
// by name (Lifecycle.cs) and run by the frame loop (Headless.cs); coroutines (Coroutines.cs) and
// Invoke timers (Invokes.cs) belong to the behaviour and end with it.
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        public static void print(object message) { Debug.Log(message); }

        // ---- coroutines ----
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            // A null routine quietly gives null here, while Unity throws a NullReferenceException
            // for it.
            if (routine == null) return null;
            if (!CanStartCoroutine()) return null;
            return Coroutines.Start(this, routine, null);
        }
        public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
        public Coroutine StartCoroutine(string methodName, object value)
        {
            MethodInfo m = ScriptInfo.Find(GetType(), methodName, value == null ? 0 : 1) ?? ScriptInfo.Find(GetType(), methodName, 1) ?? ScriptInfo.Find(GetType(), methodName, 0);
            if (m == null)
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            if (!CanStartCoroutine()) return null;
            object result = m.GetParameters().Length == 0 ? m.Invoke(this, null) : m.Invoke(this, new[] { value });
            IEnumerator routine = result as IEnumerator;
            return routine == null ? null : Coroutines.Start(this, routine, methodName);
        }
        bool CanStartCoroutine()
        {
            if (m_GameObject != null && m_GameObject.activeInHierarchy && !m_Destroyed) return true;
            Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
            return false;
        }

        public void StopCoroutine(IEnumerator routine) { Coroutines.Stop(this, routine); }
        public void StopCoroutine(Coroutine routine) { Coroutines.Stop(this, routine); }
        public void StopCoroutine(string methodName) { Coroutines.Stop(this, methodName); }
        public void StopAllCoroutines() { Coroutines.StopAll(this); }

        // ---- invoke timers (scaled time) ----
        public void Invoke(string methodName, float time) { Invokes.Add(this, methodName, time, -1f); }
        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            // A rate of zero or less is logged and the call is dropped here. In Unity, a rate of
            // exactly zero schedules a single call, as Invoke does, and any other rate at or below
            // 0.00001 throws a UnityException.
            if (repeatRate <= 0f)
            {
                Debug.LogError("InvokeRepeating: repeat rate must be greater than zero (" + methodName + ")");
                return;
            }
            Invokes.Add(this, methodName, time, repeatRate);
        }
        public void CancelInvoke() { Invokes.CancelAll(this); }
        public void CancelInvoke(string methodName) { Invokes.Cancel(this, methodName); }
        public bool IsInvoking() { return Invokes.IsInvoking(this, null); }
        public bool IsInvoking(string methodName) { return Invokes.IsInvoking(this, methodName); }
    }
}
