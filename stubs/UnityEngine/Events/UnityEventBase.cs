// Stand-in for Unity's UnityEventBase (not the engine): the runtime listener list shared by the UnityEvent types.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    [Serializable]
    public abstract class UnityEventBase
    {
        [NonSerialized] readonly List<Delegate> m_Listeners = new List<Delegate>();

        protected void Add(Delegate call) { if (call != null) m_Listeners.Add(call); }
        protected void Remove(Delegate call) { m_Listeners.Remove(call); }

        // Listeners added or removed while invoking take effect from the next Invoke, as in Unity.
        protected void InvokeAll(Action<Delegate> call)
        {
            foreach (Delegate d in m_Listeners.ToArray()) call(d);
        }
    }
}
