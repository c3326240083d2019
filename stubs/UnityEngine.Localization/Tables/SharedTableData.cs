// Stand-in for Unity Localization's SharedTableData (not the real package): a table collection's name, Guid and keys (with their ids and metadata).
using System;
using System.Collections.Generic;
using UnityEngine.Localization.Metadata;

namespace UnityEngine.Localization.Tables
{
    public class SharedTableData : ScriptableObject
    {
        [Serializable]
        public class SharedTableEntry
        {
            [SerializeField] private long m_Id;
            [SerializeField] private string m_Key;
            [SerializeField] private MetadataCollection m_Metadata = new MetadataCollection();

            public long Id { get => m_Id; internal set => m_Id = value; }
            public string Key { get => m_Key; internal set => m_Key = value; }
            public MetadataCollection Metadata => m_Metadata;

            public override string ToString() => $"{m_Id} - {m_Key}";
        }

        [SerializeField] private string m_TableCollectionName;
        [SerializeField] private string m_TableCollectionNameGuidString = Guid.NewGuid().ToString("N");
        [SerializeField] private List<SharedTableEntry> m_Entries = new List<SharedTableEntry>();

        public string TableCollectionName { get => m_TableCollectionName; set => m_TableCollectionName = value; }

        public Guid TableCollectionNameGuid
        {
            get => Guid.TryParse(m_TableCollectionNameGuidString, out Guid guid) ? guid : Guid.Empty;
            set => m_TableCollectionNameGuidString = value.ToString("N");
        }

        public List<SharedTableEntry> Entries => m_Entries;

        public SharedTableEntry GetEntry(string key) => m_Entries.Find(e => e.Key == key);
        public SharedTableEntry GetEntry(long id) => m_Entries.Find(e => e.Id == id);

        public SharedTableEntry GetEntryFromReference(TableEntryReference reference)
            => reference.ReferenceType == TableEntryReference.Type.Id ? GetEntry(reference.KeyId) : GetEntry(reference.Key);

        /// <summary>Adds a key with the next free id, or gives the entry that has it already.</summary>
        public SharedTableEntry AddKey(string key)
        {
            SharedTableEntry entry = GetEntry(key);
            if (entry != null) return entry;
            long id = 1;
            foreach (SharedTableEntry e in m_Entries) id = Math.Max(id, e.Id + 1);
            entry = new SharedTableEntry { Id = id, Key = key };
            m_Entries.Add(entry);
            return entry;
        }
    }
}
