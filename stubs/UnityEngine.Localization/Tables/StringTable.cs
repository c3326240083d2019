// Stand-in for Unity Localization's StringTable (not the real package): one language's texts for the keys of its SharedTableData.
using System;
using System.Collections.Generic;

namespace UnityEngine.Localization.Tables
{
    public class StringTable : ScriptableObject
    {
        [SerializeField] private SharedTableData m_SharedData;
        [SerializeField] private List<StringTableEntry> m_TableData = new List<StringTableEntry>();

        public SharedTableData SharedData { get => m_SharedData; set => m_SharedData = value; }
        public string TableCollectionName => m_SharedData?.TableCollectionName;

        public StringTableEntry GetEntry(string key) => GetEntry(m_SharedData?.GetEntry(key)?.Id ?? 0);
        public StringTableEntry GetEntry(long keyId) => keyId == 0 ? null : m_TableData.Find(e => e.KeyId == keyId);

        public StringTableEntry GetEntryFromReference(TableEntryReference reference)
            => reference.ReferenceType == TableEntryReference.Type.Id ? GetEntry(reference.KeyId) : GetEntry(reference.Key);

        /// <summary>Sets the text of <paramref name="key"/>, adding the key to the shared data (made at need) when new.</summary>
        public StringTableEntry AddEntry(string key, string localized)
        {
            if (m_SharedData == null)
            {
                m_SharedData = CreateInstance<SharedTableData>();
                m_SharedData.TableCollectionName = name;
            }
            long id = m_SharedData.AddKey(key).Id;
            StringTableEntry entry = GetEntry(id);
            if (entry == null) m_TableData.Add(entry = new StringTableEntry(id, key, localized));
            else entry.Value = localized;
            return entry;
        }
    }

    [Serializable]
    public class StringTableEntry
    {
        [SerializeField] private long m_KeyId;
        [SerializeField] private string m_Key;
        [SerializeField] private string m_Localized;

        public StringTableEntry(long keyId, string key, string localized)
        {
            m_KeyId = keyId;
            m_Key = key;
            m_Localized = localized;
        }

        public long KeyId => m_KeyId;
        public string Key => m_Key;
        public string Value { get => m_Localized; set => m_Localized = value; }
    }
}
