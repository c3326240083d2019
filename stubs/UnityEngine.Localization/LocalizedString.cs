// Stand-in for Unity Localization's LocalizedString (not the real package): a table entry reference that gives the entry's text, formatted with its arguments and local variables, or its key when no loaded table holds it.
using System;
using System.Collections.Generic;
using UnityEngine.Localization.Settings;
using UnityEngine.Localization.SmartFormat.Core.Extensions;
using UnityEngine.Localization.SmartFormat.PersistentVariables;
using UnityEngine.Localization.Tables;
using UnityEngine.ResourceManagement.AsyncOperations;

namespace UnityEngine.Localization
{
    [Serializable]
    public class LocalizedString : IVariableValueChanged
    {
        public delegate void ChangeHandler(string value);

        [SerializeField] private TableReference m_TableReference;
        [SerializeField] private TableEntryReference m_TableEntryReference;
        [NonSerialized] private Dictionary<string, IVariable> m_Variables;
        [NonSerialized] private ChangeHandler m_StringChanged;
        [NonSerialized] private Action<IVariable> m_OnVariableChanged;

        public LocalizedString() { }

        public LocalizedString(TableReference tableReference, TableEntryReference entryReference)
        {
            m_TableReference = tableReference;
            m_TableEntryReference = entryReference;
        }

        public TableReference TableReference
        {
            get => m_TableReference;
            set { m_TableReference = value; RefreshString(); }
        }

        public TableEntryReference TableEntryReference
        {
            get => m_TableEntryReference;
            set { m_TableEntryReference = value; RefreshString(); }
        }

        public bool IsEmpty => m_TableReference.ReferenceType == TableReference.Type.Empty || m_TableEntryReference.ReferenceType == TableEntryReference.Type.Empty;

        /// <summary>Arguments for {0}-style placeholders and for members of the first one.</summary>
        [field: NonSerialized] public IList<object> Arguments { get; set; }

        public void SetReference(TableReference table, TableEntryReference entry)
        {
            m_TableReference = table;
            m_TableEntryReference = entry;
            RefreshString();
        }

        #region Strings
        public string GetLocalizedString() => GetLocalizedString(Arguments);
        public string GetLocalizedString(params object[] arguments) => GetLocalizedString((IList<object>)arguments);
        public string GetLocalizedString(IList<object> arguments)
            => LocalizationSettings.StringDatabase.GetLocalizedString(m_TableReference, m_TableEntryReference, arguments, m_Variables);

        /// <summary>Completes at once.</summary>
        public AsyncOperationHandle<string> GetLocalizedStringAsync()
            => new AsyncOperationHandle<string>(this, GetLocalizedString(), AsyncOperationStatus.Succeeded);

        /// <summary>Called with the string when a handler is added, then again whenever the reference, a local variable or a refresh changes it.</summary>
        public event ChangeHandler StringChanged
        {
            add
            {
                m_StringChanged += value;
                value?.Invoke(GetLocalizedString());
            }
            remove => m_StringChanged -= value;
        }

        public bool RefreshString()
        {
            if (m_StringChanged == null) return false;
            m_StringChanged(GetLocalizedString());
            ValueChanged?.Invoke(this);
            return true;
        }

        [field: NonSerialized] public event Action<IVariable> ValueChanged;

        public object GetSourceValue(ISelectorInfo selector) => GetLocalizedString();
        #endregion

        #region Local variables
        public IVariable this[string name]
        {
            get => m_Variables != null && m_Variables.TryGetValue(name, out IVariable variable) ? variable : throw new KeyNotFoundException(name);
            set
            {
                Remove(name);
                Add(name, value);
            }
        }

        public void Add(string name, IVariable variable)
        {
            (m_Variables ??= new Dictionary<string, IVariable>()).Add(name, variable);
            if (variable is IVariableValueChanged changing) changing.ValueChanged += OnVariableChanged;
            RefreshString();
        }

        public bool Remove(string name)
        {
            if (m_Variables == null || !m_Variables.TryGetValue(name, out IVariable variable)) return false;
            m_Variables.Remove(name);
            if (variable is IVariableValueChanged changing) changing.ValueChanged -= OnVariableChanged;
            RefreshString();
            return true;
        }

        public bool TryGetValue(string name, out IVariable variable)
        {
            variable = null;
            return m_Variables != null && m_Variables.TryGetValue(name, out variable);
        }

        private Action<IVariable> OnVariableChanged => m_OnVariableChanged ??= _ => RefreshString();
        #endregion

        public override string ToString() => $"{m_TableReference}/{m_TableEntryReference}";
    }
}
