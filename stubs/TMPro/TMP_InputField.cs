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
        [Serializable] public class SelectionEvent : UnityEvent<string> { }

        [SerializeField] private string m_Text = string.Empty;
        [SerializeField] private OnChangeEvent m_OnValueChanged = new OnChangeEvent();
        [SerializeField] private SubmitEvent m_OnSubmit = new SubmitEvent();
        [SerializeField] private SubmitEvent m_OnEndEdit = new SubmitEvent();
        [SerializeField] private SelectionEvent m_OnSelect = new SelectionEvent();
        [SerializeField] private SelectionEvent m_OnDeselect = new SelectionEvent();

        public OnChangeEvent onValueChanged { get => m_OnValueChanged; set => m_OnValueChanged = value; }
        public SubmitEvent onSubmit { get => m_OnSubmit; set => m_OnSubmit = value; }
        public SubmitEvent onEndEdit { get => m_OnEndEdit; set => m_OnEndEdit = value; }
        public SelectionEvent onSelect { get => m_OnSelect; set => m_OnSelect = value; }
        public SelectionEvent onDeselect { get => m_OnDeselect; set => m_OnDeselect = value; }

        /// <summary>The field has the keyboard focus (between ActivateInputField and DeactivateInputField).</summary>
        public bool isFocused { get; private set; }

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

        public void ActivateInputField()
        {
            if (isFocused || !isActiveAndEnabled || !IsInteractable()) return;
            isFocused = true;
            m_OnSelect.Invoke(m_Text);
        }

        /// <summary>Loses the focus: fires onEndEdit then onDeselect, as in TMP.</summary>
        public void DeactivateInputField(bool clearSelection = false)
        {
            if (!isFocused) return;
            isFocused = false;
            m_OnEndEdit.Invoke(m_Text);
            m_OnDeselect.Invoke(m_Text);
        }

        /// <summary>Stand-in: the Enter key on the focused field. Fires onSubmit, then leaves the field (onEndEdit) as TMP does. False when not focused.</summary>
        public bool Submit()
        {
            if (!isFocused || !isActiveAndEnabled || !IsInteractable()) return false;
            m_OnSubmit.Invoke(m_Text);
            DeactivateInputField();
            return true;
        }
    }
}
