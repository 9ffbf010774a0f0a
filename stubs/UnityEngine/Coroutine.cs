// Stand-in for Unity's coroutine types (Coroutine, WaitForSeconds, WaitForEndOfFrame, AsyncOperation): plain, not the engine.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour m_owner;
        internal readonly string m_methodName;
        internal readonly Stack<IEnumerator> m_stack = new Stack<IEnumerator>();
        internal bool m_done;
        object m_waitFor;
        int m_readyFrame;
        bool m_atEnd;
        double m_until;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            m_owner = owner;
            m_methodName = methodName;
            m_stack.Push(routine);
        }

        // Records what the coroutine yielded; Ready tells the loop when it may go on.
        internal void Wait(object y)
        {
            m_waitFor = y;
            m_atEnd = y is WaitForEndOfFrame;
            m_readyFrame = m_atEnd && !Player.s_endOfFrame ? Player.FrameCount : Player.FrameCount + 1;
            if (y is WaitForSeconds w)
            {
                m_until = Player.s_time + w.m_seconds;
            }
        }

        internal bool WaitsFor(Coroutine other)
        {
            return m_waitFor == other;
        }

        internal bool Ready(bool endOfFrame)
        {
            if (endOfFrame != m_atEnd || Player.FrameCount < m_readyFrame)
            {
                return false;
            }
            if (m_waitFor is WaitForSeconds)
            {
                return Player.s_time >= m_until - 1e-5;
            }
            if (m_waitFor is Coroutine c)
            {
                return c.m_done;
            }
            if (m_waitFor is AsyncOperation op)
            {
                return op.isDone;
            }
            return true;
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_seconds;

        public WaitForSeconds(float seconds)
        {
            m_seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    /// <summary>
    /// Unity's AsyncOperation also has allowSceneActivation and priority. This stub keeps only
    /// isDone, progress and the completed event.
    /// </summary>
    public class AsyncOperation : YieldInstruction
    {
        Action<AsyncOperation> m_completed;

        public bool isDone { get; private set; }

        public float progress { get; internal set; }

        // As in Unity, a handler added after completion is called at once.
        public event Action<AsyncOperation> completed
        {
            add
            {
                if (isDone)
                {
                    value(this);
                }
                else
                {
                    m_completed += value;
                }
            }
            remove { m_completed -= value; }
        }

        internal void Complete()
        {
            if (isDone)
            {
                return;
            }
            isDone = true;
            progress = 1f;
            Action<AsyncOperation> c = m_completed;
            m_completed = null;
            c?.Invoke(this);
        }
    }
}
