// Stand-in for the Unity engine (plain, see README): coroutines and the things they wait on.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public virtual void Reset() { }
    }

    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        readonly float m_Until;
        public WaitForSecondsRealtime(float time) { m_Until = Time.realtimeSinceStartup + time; }
        public override bool keepWaiting { get { return Time.realtimeSinceStartup < m_Until; } }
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

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_Owner;
        internal IEnumerator m_Root;
        internal string m_MethodName;
        internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        internal object m_Wait;
        internal float m_WaitUntil;
        internal int m_LastFrame;
        internal int m_LastTick;
        internal bool m_Done;

        internal enum Phase { Update, FixedUpdate, EndOfFrame }

        internal Phase WaitPhase
        {
            get { return m_Wait is WaitForFixedUpdate ? Phase.FixedUpdate : m_Wait is WaitForEndOfFrame ? Phase.EndOfFrame : Phase.Update; }
        }

        internal bool Ready
        {
            get
            {
                if (m_Wait is WaitForSeconds) return Time.time >= m_WaitUntil;
                if (m_Wait is Coroutine) return ((Coroutine)m_Wait).m_Done;
                if (m_Wait is AsyncOperation) return ((AsyncOperation)m_Wait).isDone;
                if (m_Wait is CustomYieldInstruction) return !((CustomYieldInstruction)m_Wait).keepWaiting;
                return true;
            }
        }

        // Runs the routine to its next yield; a yielded IEnumerator runs nested, inside this one.
        internal void Step()
        {
            m_LastFrame = Time.frameCount;
            m_Wait = null;
            while (m_Stack.Count > 0)
            {
                IEnumerator top = m_Stack.Peek();
                if (!top.MoveNext())
                {
                    m_Stack.Pop();
                    continue;
                }
                object current = top.Current;
                if (current is IEnumerator && !(current is CustomYieldInstruction))
                {
                    m_Stack.Push((IEnumerator)current);
                    continue;
                }
                if (current is Coroutine && ((Coroutine)current).m_Done) continue;
                m_Wait = current;
                if (current is WaitForSeconds) m_WaitUntil = Time.time + ((WaitForSeconds)current).m_Seconds;
                return;
            }
            m_Done = true;
        }
    }

    public class AsyncOperation : YieldInstruction
    {
        internal Action m_OnActivate;
        bool m_Done;
        float m_Progress;

        public bool allowSceneActivation = true;
        /// <summary>
        /// Priority is stored but never read in this stub; Unity uses it to order pending
        /// asynchronous operations.
        /// </summary>
        public int priority;
        public bool isDone { get { return m_Done; } }
        public float progress { get { return m_Progress; } }
        /// <summary>
        /// In this stub a handler added after completion is never called; Unity calls such a
        /// handler at once.
        /// </summary>
        public event Action<AsyncOperation> completed;

        // One step a frame: loading reaches 0.9, then waits for activation.
        internal bool Advance()
        {
            if (m_Done) return true;
            if (m_Progress < 0.9f) { m_Progress = 0.9f; return false; }
            if (!allowSceneActivation) return false;
            if (m_OnActivate != null) m_OnActivate();
            m_Progress = 1f;
            m_Done = true;
            if (completed != null) completed(this);
            return true;
        }
    }
}
