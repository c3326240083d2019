// Stand-in for Unity's Coroutine (not the engine): a routine run by PlayerLoopStandIn once a frame; a yielded IEnumerator
// (a nested routine, a CustomYieldInstruction) runs inline, anything else waits for the next frame.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Coroutine : YieldInstruction
    {
        internal static readonly List<Coroutine> s_running = new List<Coroutine>();

        readonly MonoBehaviour m_Owner;
        readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        bool m_Done;
        int m_Frame;

        Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            m_Owner = owner;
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

        internal static void StopAll(MonoBehaviour owner)
        {
            foreach (Coroutine co in s_running.ToArray())
                if ((object)co.m_Owner == owner) co.Kill();
        }

        void Kill()
        {
            m_Done = true;
            s_running.Remove(this);
        }
        #endregion

        // The frame's coroutine pass: each routine that waited since an earlier frame runs once.
        internal static void RunDue()
        {
            foreach (Coroutine co in s_running.ToArray())
                if (!co.m_Done && co.m_Frame < Time.frameCount) co.Step();
        }

        void Step()
        {
            m_Frame = Time.frameCount;
            while (!m_Done)
            {
                IEnumerator top = m_Stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); Kill(); return; }
                if (m_Done) return;
                if (moved && top.Current is IEnumerator nested) m_Stack.Push(nested);
                else if (moved) return;
                else
                {
                    m_Stack.Pop();
                    if (m_Stack.Count == 0) { Kill(); return; }
                }
            }
        }
    }
}
