// Stand-in for Unity UI's Button (not the real package): onClick runs when the host presses it.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Button : Selectable
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent { }

        [SerializeField] private ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick
        {
            get => m_OnClick;
            set => m_OnClick = value;
        }

        /// <summary>Stand-in: a click from the host. Runs onClick when the button is active, enabled and interactable; false otherwise.</summary>
        public bool Press()
        {
            if (!isActiveAndEnabled || !IsInteractable()) return false;
            m_OnClick.Invoke();
            return true;
        }
    }
}
