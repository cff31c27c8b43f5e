// Stand-in for Unity's coroutines and yield instructions (engine stand-in): a Coroutine runs an IEnumerator
// on its behaviour and resumes it in EngineHost.Step according to what it yielded.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        enum Wait { Frame, Seconds, EndOfFrame, Operation, Child }

        internal readonly MonoBehaviour m_Owner;
        internal readonly IEnumerator m_Routine;
        internal readonly string m_MethodName;
        readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        readonly List<Coroutine> m_Waiters = new List<Coroutine>();
        internal bool m_Done;
        Wait m_Wait;
        int m_Frame;
        float m_Until;
        AsyncOperation m_Operation;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            m_Owner = owner;
            m_Routine = routine;
            m_MethodName = methodName;
            m_Stack.Push(routine);
        }

        internal bool Ready(bool endOfFrame)
        {
            if (m_Done) return false;
            if (m_Wait == Wait.Child) return false;
            if (m_Wait == Wait.EndOfFrame) return endOfFrame && Time.frameCount >= m_Frame;
            if (endOfFrame || Time.frameCount < m_Frame) return false;
            if (m_Wait == Wait.Seconds) return Time.time >= m_Until;
            if (m_Wait == Wait.Operation) return m_Operation.isDone;
            return true;
        }

        // Runs the routine to its next yield and records what it waits for.
        internal void Advance()
        {
            while (!m_Done)
            {
                if (m_Stack.Count == 0)
                {
                    Finish(true);
                    return;
                }
                IEnumerator top = m_Stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e, m_Owner);
                    Finish(false);
                    return;
                }
                if (m_Done) return;
                if (!moved)
                {
                    m_Stack.Pop();
                    continue;
                }
                object yielded = top.Current;
                m_Frame = Time.frameCount + 1;
                if (yielded is WaitForSeconds)
                {
                    m_Wait = Wait.Seconds;
                    m_Until = Time.time + ((WaitForSeconds)yielded).m_Seconds;
                }
                else if (yielded is WaitForEndOfFrame)
                {
                    m_Wait = Wait.EndOfFrame;
                    m_Frame = EngineHost.EndOfFrameTarget;
                }
                else if (yielded is AsyncOperation)
                {
                    m_Wait = Wait.Operation;
                    m_Operation = (AsyncOperation)yielded;
                }
                else if (yielded is Coroutine)
                {
                    Coroutine child = (Coroutine)yielded;
                    if (child.m_Done) continue;
                    m_Wait = Wait.Child;
                    child.m_Waiters.Add(this);
                }
                else if (yielded is IEnumerator)
                {
                    m_Stack.Push((IEnumerator)yielded);
                    continue;
                }
                else
                {
                    m_Wait = Wait.Frame;
                }
                return;
            }
        }

        internal void Stop() { Finish(false); }

        void Finish(bool completed)
        {
            if (m_Done) return;
            m_Done = true;
            m_Owner.m_Coroutines.Remove(this);
            EngineHost.RemoveCoroutine(this);
            if (!completed) return;
            foreach (Coroutine waiter in m_Waiters.ToArray())
                if (!waiter.m_Done) waiter.Advance();
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    /// <summary>
    /// Unlike Unity, which resumes such a coroutine after the next FixedUpdate, Coroutine.Advance
    /// has no case for this type, so it falls into the plain one-frame wait and the routine resumes
    /// after the next Update pass.
    /// </summary>
    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public virtual void Reset() { }
    }

    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        readonly float m_WaitUntil;
        public WaitForSecondsRealtime(float time) { m_WaitUntil = Time.realtimeSinceStartup + time; }
        public override bool keepWaiting { get { return Time.realtimeSinceStartup < m_WaitUntil; } }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> m_Predicate;
        public WaitUntil(Func<bool> predicate) { m_Predicate = predicate; }
        public override bool keepWaiting { get { return !m_Predicate(); } }
    }

    public sealed class WaitWhile : CustomYieldInstruction
    {
        readonly Func<bool> m_Predicate;
        public WaitWhile(Func<bool> predicate) { m_Predicate = predicate; }
        public override bool keepWaiting { get { return m_Predicate(); } }
    }
}
