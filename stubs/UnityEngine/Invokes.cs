// Part of the engine stand-in (no Unity counterpart): the timers behind MonoBehaviour.Invoke and
// InvokeRepeating. Checked once a frame after Update, in scaled time; a timer fires while its
// behaviour exists (even when disabled), and ends when the behaviour is destroyed.
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Keeps Invoke and InvokeRepeating timers in one list that Run checks once a frame: a due
    /// timer fires at most once that frame, a repeating one moves its time on by its rate, and
    /// cancelled or finished timers are removed after each pass.
    /// </summary>
    internal static class Invokes
    {
        sealed class Timer
        {
            public MonoBehaviour Owner;
            public string Method;
            public float At;
            public float Repeat;
            public bool Cancelled;
        }

        static readonly List<Timer> s_Timers = new List<Timer>();

        public static void Add(MonoBehaviour owner, string method, float delay, float repeat)
        {
            s_Timers.Add(new Timer { Owner = owner, Method = method, At = Time.time + delay, Repeat = repeat });
        }

        public static void Cancel(MonoBehaviour owner, string method)
        {
            foreach (Timer t in s_Timers)
                if (ReferenceEquals(t.Owner, owner) && t.Method == method) t.Cancelled = true;
            s_Timers.RemoveAll(t => t.Cancelled);
        }
        public static void CancelAll(MonoBehaviour owner)
        {
            foreach (Timer t in s_Timers)
                if (ReferenceEquals(t.Owner, owner)) t.Cancelled = true;
            s_Timers.RemoveAll(t => t.Cancelled);
        }
        public static bool IsInvoking(MonoBehaviour owner, string method)
        {
            foreach (Timer t in s_Timers)
                if (!t.Cancelled && ReferenceEquals(t.Owner, owner) && (method == null || t.Method == method)) return true;
            return false;
        }

        public static void Run()
        {
            foreach (Timer t in s_Timers.ToArray())
            {
                if (t.Cancelled || t.At > Time.time + 1E-6f) continue;
                if (t.Owner.m_Destroyed) { t.Cancelled = true; continue; }
                if (t.Repeat > 0f) t.At += t.Repeat;
                else t.Cancelled = true;
                MethodInfo m = ScriptInfo.Find(t.Owner.GetType(), t.Method, 0);
                if (m == null)
                {
                    Debug.LogError("Trying to Invoke method: " + t.Owner.GetType().Name + "." + t.Method + " couldn't be called.");
                    t.Cancelled = true;
                    continue;
                }
                Lifecycle.Call(t.Owner, m);
            }
            s_Timers.RemoveAll(t => t.Cancelled);
        }

        public static void Reset() { s_Timers.Clear(); }
    }
}
