// Stand-in for Unity Localization's LocalizedString (not the real package): a table entry reference that gives the entry's text, or its key when no loaded table holds it, with its local variables' values put in for their {name}.
using System;
using System.Collections.Generic;
using UnityEngine.Localization.SmartFormat.PersistentVariables;
using UnityEngine.Localization.Settings;
using UnityEngine.Localization.Tables;

namespace UnityEngine.Localization
{
    [Serializable]
    public class LocalizedString
    {
        [SerializeField] private TableReference m_TableReference;
        [SerializeField] private TableEntryReference m_TableEntryReference;

        public LocalizedString() { }

        public LocalizedString(TableReference tableReference, TableEntryReference entryReference)
        {
            m_TableReference = tableReference;
            m_TableEntryReference = entryReference;
        }

        public TableReference TableReference => m_TableReference;
        public TableEntryReference TableEntryReference => m_TableEntryReference;

        private readonly Dictionary<string, IVariable> m_Variables = new Dictionary<string, IVariable>();

        public IVariable this[string name]
        {
            get => m_Variables.TryGetValue(name, out IVariable variable) ? variable : null;
            set => m_Variables[name] = value;
        }

        public string GetLocalizedString()
        {
            string text = LocalizationSettings.StringDatabase.GetLocalizedString(m_TableReference, m_TableEntryReference);
            foreach (KeyValuePair<string, IVariable> variable in m_Variables)
                text = text?.Replace("{" + variable.Key + "}", variable.Value?.GetSourceValue()?.ToString());
            return text;
        }

        public override string ToString() => $"{m_TableReference}/{m_TableEntryReference}";
    }
}
