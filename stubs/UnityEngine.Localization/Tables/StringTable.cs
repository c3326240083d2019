// Stand-in for Unity Localization's StringTable (not the real package): one language's texts for the keys of its SharedTableData.
using System;
using System.Collections.Generic;

namespace UnityEngine.Localization.Tables
{
    public class StringTable : ScriptableObject
    {
        [SerializeField] private SharedTableData m_SharedData;
        [SerializeField] private List<StringTableEntry> m_TableData = new List<StringTableEntry>();

        public SharedTableData SharedData => m_SharedData;

        public StringTableEntry GetEntry(string key) => m_TableData.Find(e => e.Key == key);

        /// <summary>Sets the text of <paramref name="key"/>, adding the key to the shared data (made at need, named after this table) when new.</summary>
        public StringTableEntry AddEntry(string key, string localized)
        {
            if (m_SharedData == null)
            {
                m_SharedData = CreateInstance<SharedTableData>();
                m_SharedData.TableCollectionName = name;
            }
            m_SharedData.AddKey(key);
            StringTableEntry entry = GetEntry(key);
            if (entry == null) m_TableData.Add(entry = new StringTableEntry { Key = key });
            entry.Value = localized;
            return entry;
        }
    }

    [Serializable]
    public class StringTableEntry
    {
        [SerializeField] private string m_Key;
        [SerializeField] private string m_Localized;

        public string Key { get => m_Key; internal set => m_Key = value; }
        public string Value { get => m_Localized; set => m_Localized = value; }
    }
}
