using System;
using System.Collections.Generic;
using UnityEngine.Localization.Metadata;
using UnityEngine.Localization.SmartFormat.PersistentVariables;
using UnityEngine.Localization.Tables;

namespace Rentetor.Tools.Localization
{
    /// <summary>Helpers over the shared localization keys (the keys of one text, sharing its id as prefix, and their id tags) and text variables.</summary>
    public static class LocalizationExtensions
    {
        /// <summary>Adds the entries whose key starts with <paramref name="key"/> (the lines of one dialog...).</summary>
        public static void FillByKey(this SharedTableData table, string key, List<SharedTableData.SharedTableEntry> entries)
        {
            if (table == null || string.IsNullOrEmpty(key)) return;
            entries.AddRange(table.Entries.FindAll(e => e.Key != null && e.Key.StartsWith(key, StringComparison.Ordinal)));
        }

        public static void SortByKey(this List<SharedTableData.SharedTableEntry> entries)
            => entries.Sort((a, b) => string.CompareOrdinal(a.Key, b.Key));

        public static bool TryGetIdTag<T>(this SharedTableData.SharedTableEntry entry, out string id, out T tag) where T : IdTag
        {
            tag = entry?.Metadata.GetMetadata<T>();
            id = tag?.id;
            return tag != null;
        }

        public static void RemoveAllSharedMetadata<T>(this SharedTableData table, SharedTableData.SharedTableEntry entry) where T : IMetadata
        {
            IList<IMetadata> items = entry.Metadata.MetadataEntries;
            for (int i = items.Count - 1; i >= 0; i--)
            {
                if (items[i] is T) items.RemoveAt(i);
            }
        }

        public static void AddIdTag<T>(this SharedTableData table, SharedTableData.SharedTableEntry entry, string id, out T tag) where T : IdTag, new()
        {
            tag = new T { id = id };
            entry.Metadata.AddMetadata(tag);
        }

        /// <summary>The variable's value when it is a <typeparamref name="T"/> (null else, or without a variable).</summary>
        public static T SafeGetVariable<T>(this LocalizeStringVariable variable) where T : class, IVariable => variable != null ? variable.Variable as T : null;

        public static void SafeSetPersistentVariable(this LocalizeStringVariable variable, IVariable value)
        {
            if (variable != null) variable.Variable = value;
        }
    }
}
