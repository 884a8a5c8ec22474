// Stand-in for the engine's coroutine types (YieldInstruction, WaitForSeconds, WaitForEndOfFrame,
// CustomYieldInstruction, Coroutine) and the scheduler that runs coroutines.
//
// How a yielded value is waited on:
//   null (or anything not listed)  -> resumes next frame, after Update
//   WaitForSeconds                 -> resumes once scaled Time.time reaches the end (never the same frame)
//   WaitForEndOfFrame              -> resumes at the end of this frame, after LateUpdate
//   Coroutine                      -> resumes as soon as that coroutine finishes
//   IEnumerator (nested routine, CustomYieldInstruction too) -> runs inside this one at once; the
//                                     parent resumes when it ends. A CustomYieldInstruction's
//                                     MoveNext returns keepWaiting, so it is polled once a frame.
//   another YieldInstruction       -> polled once a frame after Update through its internal
//                                     virtual KeepWaiting; resumes when that turns false.
// AsyncOperation and WWW (written elsewhere in this stand-in) plug in through the last two rules:
// derive AsyncOperation from YieldInstruction and override `internal override bool KeepWaiting`
// (=> !isDone); make WWW a CustomYieldInstruction (keepWaiting => !isDone).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction
    {
        /// <summary>For waits other than the built-in ones: the coroutine stays suspended while this is true.</summary>
        internal virtual bool KeepWaiting { get { return false; } }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public virtual void Reset() { }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_Owner;
        internal IEnumerator m_Routine;
        internal string m_MethodName;
        internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        internal bool m_Done;
        internal readonly List<Coroutine> m_Waiters = new List<Coroutine>();
        // the current wait
        internal Coroutines.Wait m_Wait;
        internal int m_YieldFrame;
        internal float m_ResumeAt;
        internal YieldInstruction m_Instruction;

        internal Coroutine() { }
    }

    internal static class Coroutines
    {
        internal enum Wait { NextFrame, Seconds, EndOfFrame, Coroutine, Instruction }

        static readonly List<Coroutine> s_All = new List<Coroutine>();

        public static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            var co = new Coroutine { m_Owner = owner, m_Routine = routine, m_MethodName = methodName };
            co.m_Stack.Push(routine);
            s_All.Add(co);
            Advance(co);
            return co;
        }

        /// <summary>Runs the coroutine until it yields something that has to be waited for, or ends.</summary>
        static void Advance(Coroutine co)
        {
            while (!co.m_Done)
            {
                if (co.m_Owner.m_Destroyed) { Finish(co); return; }
                IEnumerator top = co.m_Stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    Finish(co);
                    return;
                }
                if (co.m_Done) return;
                if (!more)
                {
                    co.m_Stack.Pop();
                    if (co.m_Stack.Count == 0) { Finish(co); return; }
                    continue;
                }
                if (SetWait(co, top.Current)) return;
            }
        }

        /// <summary>False when the yielded value needs no wait (a nested routine to run now, a finished coroutine).</summary>
        static bool SetWait(Coroutine co, object yielded)
        {
            co.m_YieldFrame = Time.frameCount;
            co.m_Instruction = null;
            if (yielded is WaitForSeconds)
            {
                co.m_Wait = Wait.Seconds;
                co.m_ResumeAt = Time.time + ((WaitForSeconds)yielded).m_Seconds;
            }
            else if (yielded is WaitForEndOfFrame) co.m_Wait = Wait.EndOfFrame;
            else if (yielded is Coroutine)
            {
                Coroutine other = (Coroutine)yielded;
                if (other.m_Done) return false;
                co.m_Wait = Wait.Coroutine;
                other.m_Waiters.Add(co);
            }
            else if (yielded is IEnumerator)
            {
                co.m_Stack.Push((IEnumerator)yielded);
                return false;
            }
            else if (yielded is YieldInstruction)
            {
                co.m_Wait = Wait.Instruction;
                co.m_Instruction = (YieldInstruction)yielded;
            }
            else co.m_Wait = Wait.NextFrame;
            return true;
        }

        static void Finish(Coroutine co)
        {
            if (co.m_Done) return;
            co.m_Done = true;
            s_All.Remove(co);
            foreach (Coroutine waiter in co.m_Waiters.ToArray())
                if (!waiter.m_Done && waiter.m_Wait == Wait.Coroutine) Advance(waiter);
            co.m_Waiters.Clear();
        }

        /// <summary>After Update: resumes next-frame, WaitForSeconds and instruction waits that are due.</summary>
        public static void RunAfterUpdate()
        {
            foreach (Coroutine co in s_All.ToArray())
            {
                if (co.m_Done || co.m_YieldFrame >= Time.frameCount) continue;
                bool due;
                switch (co.m_Wait)
                {
                    case Wait.NextFrame: due = true; break;
                    case Wait.Seconds: due = Time.time >= co.m_ResumeAt - 1E-6f; break;
                    case Wait.Instruction: due = !co.m_Instruction.KeepWaiting; break;
                    default: due = false; break;
                }
                if (due) Advance(co);
            }
        }

        /// <summary>End of frame: resumes WaitForEndOfFrame waits (each coroutine at most once).</summary>
        public static void RunEndOfFrame()
        {
            foreach (Coroutine co in s_All.ToArray())
                if (!co.m_Done && co.m_Wait == Wait.EndOfFrame) Advance(co);
        }

        public static void Stop(MonoBehaviour owner, IEnumerator routine)
        {
            foreach (Coroutine co in s_All.ToArray())
                if (ReferenceEquals(co.m_Owner, owner) && ReferenceEquals(co.m_Routine, routine)) Finish(co);
        }
        public static void Stop(MonoBehaviour owner, Coroutine routine)
        {
            if (routine != null && ReferenceEquals(routine.m_Owner, owner)) Finish(routine);
        }
        public static void Stop(MonoBehaviour owner, string methodName)
        {
            foreach (Coroutine co in s_All.ToArray())
                if (ReferenceEquals(co.m_Owner, owner) && co.m_MethodName == methodName) Finish(co);
        }
        public static void StopAll(MonoBehaviour owner)
        {
            foreach (Coroutine co in s_All.ToArray())
                if (ReferenceEquals(co.m_Owner, owner)) Finish(co);
        }

        public static void Reset() { s_All.Clear(); }
    }
}
