// Stand-in for Unity Localization's LocalizedStringDatabase (not the real package): the loaded string tables; an entry no table holds gives its key.
using System;
using System.Collections.Generic;
using UnityEngine.Localization.SmartFormat;
using UnityEngine.Localization.SmartFormat.PersistentVariables;
using UnityEngine.Localization.Tables;

namespace UnityEngine.Localization.Settings
{
    public class LocalizedStringDatabase
    {
        private readonly List<StringTable> m_Tables = new List<StringTable>();

        /// <summary>The table used when a reference names none.</summary>
        public TableReference DefaultTable { get; set; }

        public SmartFormatter SmartFormatter => Smart.Default;

        /// <summary>Stand-in: loads a table (the host's game content).</summary>
        public void AddTable(StringTable table)
        {
            if (table != null && !m_Tables.Contains(table)) m_Tables.Add(table);
        }

        public StringTable GetTable(TableReference tableReference)
        {
            if (tableReference.ReferenceType == TableReference.Type.Empty) tableReference = DefaultTable;
            foreach (StringTable table in m_Tables)
            {
                SharedTableData shared = table != null ? table.SharedData : null;
                if (shared == null) continue;
                if (tableReference.ReferenceType == TableReference.Type.Name ? shared.TableCollectionName == tableReference.TableCollectionName
                    : tableReference.ReferenceType == TableReference.Type.Guid && shared.TableCollectionNameGuid == tableReference.TableCollectionNameGuid)
                    return table;
            }
            return null;
        }

        public string GetLocalizedString(TableReference tableReference, TableEntryReference tableEntryReference, IList<object> arguments = null)
            => GetLocalizedString(tableReference, tableEntryReference, arguments, null);

        internal string GetLocalizedString(TableReference tableReference, TableEntryReference entryReference, IList<object> arguments, IDictionary<string, IVariable> variables)
        {
            StringTable table = GetTable(tableReference);
            StringTableEntry entry = table?.GetEntryFromReference(entryReference);
            if (entry == null) return entryReference.ResolveKeyName(table?.SharedData) ?? string.Empty;
            return SmartFormatter.Format(entry.Value, variables, arguments);
        }
    }
}
