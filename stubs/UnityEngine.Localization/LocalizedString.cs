// Stand-in for Unity Localization's LocalizedString (not the real package): a table entry reference that gives the entry's text, or its key when no loaded table holds it.
using System;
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

        public string GetLocalizedString() => LocalizationSettings.StringDatabase.GetLocalizedString(m_TableReference, m_TableEntryReference);

        public override string ToString() => $"{m_TableReference}/{m_TableEntryReference}";
    }
}
