// Stand-in for the Input System's InputAction (not the real package): an action the host triggers; performed reaches its listeners.
using System;

namespace UnityEngine.InputSystem
{
    [Serializable]
    public sealed class InputAction
    {
        public struct CallbackContext
        {
            public InputAction action { get; internal set; }
        }

        [SerializeField] private string m_Name;

        [field: NonSerialized] public event Action<CallbackContext> performed;
        [NonSerialized] private int m_PerformedFrame = -1;

        public string name => m_Name;

        /// <summary>Stand-in: actions start enabled; a disabled one is still triggered by the host.</summary>
        [field: NonSerialized] public bool enabled { get; private set; } = true;

        public void Enable() => enabled = true;
        public void Disable() => enabled = false;

        /// <summary>Stand-in: the control is held during the frame it is actuated.</summary>
        public bool IsPressed() => WasPerformedThisFrame();

        /// <summary>Stand-in: no pointer or stick moves here; the control's value is its rest value.</summary>
        public TValue ReadValue<TValue>() where TValue : struct => default;

        /// <summary>True during the frame that processes the input the host gave last (the next frame run after it).</summary>
        public bool WasPerformedThisFrame() => m_PerformedFrame == Time.frameCount;

        /// <summary>Stand-in, called by the host: the control bound to this action is actuated; the action is recorded and performed.</summary>
        public void Trigger()
        {
            m_PerformedFrame = Time.frameCount + 1;
            InputActionTraceRecorder.Record(this);
            // This fires even while the action is disabled, whereas the Input System never
            // performs a disabled action.
            performed?.Invoke(new CallbackContext { action = this });
        }
    }
}
