// Stand-in for the Input System's InputAction (not the real package): an action the host triggers; performed/started/canceled reach listeners while it is enabled.
using System;
using UnityEngine;

namespace UnityEngine.InputSystem
{
    [Serializable]
    public sealed class InputAction
    {
        public struct CallbackContext
        {
            internal object m_Value;

            public InputAction action { get; internal set; }
            public InputActionPhase phase { get; internal set; }
            public bool started => phase == InputActionPhase.Started;
            public bool performed => phase == InputActionPhase.Performed;
            public bool canceled => phase == InputActionPhase.Canceled;
            public TValue ReadValue<TValue>() where TValue : struct => m_Value is TValue v ? v : default;
        }

        [SerializeField] private string m_Name;
        [NonSerialized] private object m_Value;
        [NonSerialized] private int m_PerformedFrame = -1;

        public InputAction() { }
        public InputAction(string name) => m_Name = name;

        [field: NonSerialized] public event Action<CallbackContext> started;
        [field: NonSerialized] public event Action<CallbackContext> performed;
        [field: NonSerialized] public event Action<CallbackContext> canceled;

        public string name => m_Name;
        public bool enabled { get; private set; }
        public InputActionPhase phase { get; private set; } = InputActionPhase.Disabled;

        /// <summary>Performed during this frame (a host trigger between frames counts as input of the next frame, as Unity reads input at a frame's start).</summary>
        public bool triggered => enabled && m_PerformedFrame == Time.frameCount;

        public void Enable()
        {
            if (enabled) return;
            enabled = true;
            phase = InputActionPhase.Waiting;
        }

        public void Disable()
        {
            if (!enabled) return;
            enabled = false;
            phase = InputActionPhase.Disabled;
        }

        public TValue ReadValue<TValue>() where TValue : struct => m_Value is TValue v ? v : default;

        /// <summary>Stand-in, called by the host between frames: actuates the control bound to this action (press and release): started, performed, canceled. False when disabled.</summary>
        public bool Trigger(object value = null)
        {
            if (!enabled) return false;
            m_Value = value;
            m_PerformedFrame = Time.frameCount + 1;
            InputActionTraceRecorder.Record(this);
            Raise(InputActionPhase.Started, started);
            Raise(InputActionPhase.Performed, performed);
            m_Value = null;
            Raise(InputActionPhase.Canceled, canceled);
            if (enabled) phase = InputActionPhase.Waiting;
            return true;
        }

        private void Raise(InputActionPhase raised, Action<CallbackContext> listeners)
        {
            phase = raised;
            listeners?.Invoke(new CallbackContext { action = this, phase = raised, m_Value = m_Value });
        }

        public override string ToString() => m_Name ?? "<Unnamed>";
    }
}
