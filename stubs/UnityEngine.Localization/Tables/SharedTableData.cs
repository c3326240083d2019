// Stand-in for Unity Localization's SharedTableData (not the real package): a table collection's name, Guid and keys (with their metadata).
using System;
using System.Collections.Generic;
using UnityEngine.Localization.Metadata;

namespace UnityEngine.Localization.Tables
{
    public class SharedTableData : ScriptableObject
    {
        /// <summary>
        /// Unity's entries also carry a numeric Id that references can use; here an entry has only
        /// its key, and every lookup matches keys.
        /// </summary>
        [Serializable]
        public class SharedTableEntry
        {
            [SerializeField] private string m_Key;
            [SerializeField] private MetadataCollection m_Metadata = new MetadataCollection();

            public string Key { get => m_Key; internal set => m_Key = value; }
            public MetadataCollection Metadata => m_Metadata;
        }

        [SerializeField] private string m_TableCollectionName;
        [SerializeField] private string m_TableCollectionNameGuidString = Guid.NewGuid().ToString("N");
        [SerializeField] private List<SharedTableEntry> m_Entries = new List<SharedTableEntry>();

        public string TableCollectionName { get => m_TableCollectionName; set => m_TableCollectionName = value; }
        public Guid TableCollectionNameGuid => Guid.TryParse(m_TableCollectionNameGuidString, out Guid guid) ? guid : Guid.Empty;
        public List<SharedTableEntry> Entries => m_Entries;

        public SharedTableEntry GetEntryFromReference(TableEntryReference reference) => m_Entries.Find(e => e.Key == reference.Key);

        /// <summary>Adds a key, or gives the entry that has it already.</summary>
        internal SharedTableEntry AddKey(string key)
        {
            SharedTableEntry entry = GetEntryFromReference(key);
            if (entry == null) m_Entries.Add(entry = new SharedTableEntry { Key = key });
            return entry;
        }
    }
}
