// Stand-in for Unity Localization's LocalizedStringDatabase (not the real package): the loaded string tables; an entry no table holds gives its key.
using System.Collections.Generic;
using UnityEngine.Localization.Tables;

namespace UnityEngine.Localization.Settings
{
    public class LocalizedStringDatabase
    {
        private readonly List<StringTable> m_Tables = new List<StringTable>();

        /// <summary>Stand-in, called by the host: loads a table (its game content).</summary>
        public void AddTable(StringTable table)
        {
            if (table != null && !m_Tables.Contains(table)) m_Tables.Add(table);
        }

        /// <summary>The loaded table whose collection has that name or Guid.</summary>
        public StringTable GetTable(TableReference tableReference) => m_Tables.Find(table => table != null && table.SharedData != null
            && (tableReference.ReferenceType == TableReference.Type.Name ? table.SharedData.TableCollectionName == tableReference.TableCollectionName
                : tableReference.ReferenceType == TableReference.Type.Guid && table.SharedData.TableCollectionNameGuid == tableReference.TableCollectionNameGuid));

        public string GetLocalizedString(TableReference tableReference, TableEntryReference entryReference)
            => GetTable(tableReference)?.GetEntry(entryReference.Key)?.Value ?? entryReference.Key ?? string.Empty;
    }
}
