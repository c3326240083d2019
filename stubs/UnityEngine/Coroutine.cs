// Stand-in for Unity's Coroutine (not the engine): a routine run by PlayerLoopStandIn; nested IEnumerators run inline.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Coroutine : YieldInstruction
    {
        enum Wait { NextFrame, Seconds, EndOfFrame, Coroutine, Operation }

        internal static readonly List<Coroutine> s_running = new List<Coroutine>();

        readonly MonoBehaviour m_Owner;
        readonly IEnumerator m_Root;
        readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        readonly List<Coroutine> m_Waiters = new List<Coroutine>();
        bool m_Done, m_Finished;
        Wait m_Wait;
        int m_Frame;
        double m_Until;
        AsyncOperation m_Operation;

        Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            m_Owner = owner;
            m_Root = routine;
            m_Stack.Push(routine);
        }

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine(owner, routine);
            s_running.Add(co);
            co.Step();
            return co;
        }

        #region Stop
        internal static void Stop(MonoBehaviour owner, Coroutine co)
        {
            if (co != null && (object)co.m_Owner == owner) co.Kill();
        }

        internal static void Stop(MonoBehaviour owner, IEnumerator routine)
        {
            foreach (Coroutine co in s_running.ToArray())
                if ((object)co.m_Owner == owner && co.m_Root == routine) co.Kill();
        }

        internal static void StopAll(MonoBehaviour owner)
        {
            if (s_running.Count == 0) return;
            foreach (Coroutine co in s_running.ToArray())
                if ((object)co.m_Owner == owner) co.Kill();
        }

        // A stopped coroutine never completes: as in Unity, a coroutine waiting on it waits on.
        void Kill()
        {
            m_Done = true;
            s_running.Remove(this);
        }
        #endregion

        #region Running
        // Runs the due coroutines once each: the frame's coroutine pass, or the end-of-frame pass.
        internal static void RunDue(bool endOfFrame)
        {
            foreach (Coroutine co in s_running.ToArray())
                if (!co.m_Done && co.IsDue(endOfFrame)) co.Step();
        }

        bool IsDue(bool endOfFrame)
        {
            if (endOfFrame) return m_Wait == Wait.EndOfFrame;
            switch (m_Wait)
            {
                case Wait.NextFrame: return Time.frameCount > m_Frame;
                case Wait.Seconds: return Time.timeAsDouble >= m_Until - 1e-6;
                case Wait.Operation: return Time.frameCount > m_Frame && m_Operation.isDone;
                default: return false;
            }
        }

        void Step()
        {
            while (!m_Done)
            {
                IEnumerator top = m_Stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); Finish(); return; }
                if (m_Done) return;
                if (!moved)
                {
                    m_Stack.Pop();
                    if (m_Stack.Count == 0) { Finish(); return; }
                    continue;
                }
                m_Frame = Time.frameCount;
                switch (top.Current)
                {
                    case WaitForSeconds w: m_Wait = Wait.Seconds; m_Until = Time.timeAsDouble + w.m_Seconds; return;
                    case WaitForEndOfFrame _: m_Wait = Wait.EndOfFrame; return;
                    case Coroutine c:
                        if (c.m_Finished) continue;
                        m_Wait = Wait.Coroutine;
                        c.m_Waiters.Add(this);
                        return;
                    case AsyncOperation op: m_Wait = Wait.Operation; m_Operation = op; return;
                    case IEnumerator nested: m_Stack.Push(nested); continue;
                    default: m_Wait = Wait.NextFrame; return;
                }
            }
        }

        void Finish()
        {
            m_Done = m_Finished = true;
            m_Stack.Clear();
            s_running.Remove(this);
            foreach (Coroutine waiter in m_Waiters.ToArray())
                if (!waiter.m_Done) waiter.Step();
            m_Waiters.Clear();
        }
        #endregion
    }
}
