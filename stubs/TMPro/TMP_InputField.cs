// Stand-in for TextMesh Pro's TMP_InputField (not the real package): a text field; the host types into it and submits it.
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_InputField : Selectable
    {
        [Serializable] public class OnChangeEvent : UnityEvent<string> { }
        [Serializable] public class SubmitEvent : UnityEvent<string> { }

        [SerializeField] private string m_Text = string.Empty;
        [SerializeField] private OnChangeEvent m_OnValueChanged = new OnChangeEvent();
        [SerializeField] private SubmitEvent m_OnSubmit = new SubmitEvent();
        [SerializeField] private SubmitEvent m_OnEndEdit = new SubmitEvent();
        private bool m_Focused;

        public OnChangeEvent onValueChanged => m_OnValueChanged;
        /// <summary>
        /// Nothing in this stub fires onSubmit, unlike TMP, which fires it when the user submits
        /// the text.
        /// </summary>
        public SubmitEvent onSubmit => m_OnSubmit;
        public SubmitEvent onEndEdit => m_OnEndEdit;

        /// <summary>Whether the edit was ended by the cancel key (Escape); the host types no such key, so an edit ends by a submit or a loss of focus.</summary>
        public bool wasCanceled { get; private set; }

        /// <summary>Setting a different text fires onValueChanged, as in TMP.</summary>
        public string text
        {
            get => m_Text;
            set
            {
                value ??= string.Empty;
                if (m_Text == value) return;
                m_Text = value;
                m_OnValueChanged.Invoke(m_Text);
            }
        }

        /// <summary>Takes the keyboard focus.</summary>
        public void ActivateInputField() => m_Focused |= isActiveAndEnabled && IsInteractable();

        /// <summary>Loses the focus: fires onEndEdit, as in TMP.</summary>
        public void DeactivateInputField(bool clearSelection = false)
        {
            if (!m_Focused) return;
            m_Focused = false;
            m_OnEndEdit.Invoke(m_Text);
        }
    }
}
