// Stand-in for the Unity engine's yield instructions: WaitForSeconds (scaled time), AsyncOperation
// (a scene load until it lands) and Coroutine (until that coroutine ends). World steps them.
using System;
using System.Collections;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_seconds;

        public WaitForSeconds(float seconds)
        {
            m_seconds = seconds;
        }
    }

    public class AsyncOperation : YieldInstruction
    {
        internal bool m_done;
        internal float m_progress;
        internal string m_scene;
        internal bool m_additive;
        internal int m_requestFrame;

        public bool isDone
        {
            get { return m_done; }
        }

        public float progress
        {
            get { return m_progress; }
        }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour m_owner;
        internal readonly string m_methodName;
        private readonly IEnumerator m_routine;
        private object m_waitFor;
        private int m_yieldFrame;
        private double m_resumeTime;
        internal bool m_done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            m_owner = owner;
            m_routine = routine;
            m_methodName = methodName;
        }

        internal bool IsWaitingFor(object instruction)
        {
            return !m_done && ReferenceEquals(m_waitFor, instruction);
        }

        internal bool IsReady()
        {
            if (m_done)
            {
                return false;
            }
            if (m_waitFor is AsyncOperation)
            {
                return ((AsyncOperation)m_waitFor).isDone;
            }
            if (m_waitFor is Coroutine)
            {
                return ((Coroutine)m_waitFor).m_done;
            }
            if (Time.frameCount <= m_yieldFrame)
            {
                return false;
            }
            if (m_waitFor is WaitForSeconds)
            {
                return Time.timeAsDouble + 0.00001 >= m_resumeTime;
            }
            return true;
        }

        internal void Stop()
        {
            m_done = true;
            World.RemoveCoroutine(this);
        }

        internal void Step()
        {
            while (!m_done)
            {
                bool more;
                try
                {
                    more = m_routine.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    more = false;
                }
                if (m_done)
                {
                    return;
                }
                if (!more)
                {
                    m_done = true;
                    World.RemoveCoroutine(this);
                    World.ResumeWaiters(this);
                    return;
                }
                m_waitFor = m_routine.Current;
                m_yieldFrame = Time.frameCount;
                if (m_waitFor is WaitForSeconds)
                {
                    m_resumeTime = Time.timeAsDouble + ((WaitForSeconds)m_waitFor).m_seconds;
                }
                Coroutine inner = m_waitFor as Coroutine;
                if (inner == null || !inner.m_done)
                {
                    return;
                }
            }
        }
    }
}
