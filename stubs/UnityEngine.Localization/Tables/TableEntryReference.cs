// Stand-in for Unity Localization's TableEntryReference (not the real package): names a table entry by its key.
using System;
using UnityEngine;

namespace UnityEngine.Localization.Tables
{
    [Serializable]
    public struct TableEntryReference
    {
        [SerializeField] private string m_Key;

        public string Key => m_Key;

        public static implicit operator TableEntryReference(string key) => new TableEntryReference { m_Key = key };

        /// <summary>The key's name (entries are referenced here by key only).</summary>
        public string ResolveKeyName(SharedTableData sharedData) => m_Key;

        public override string ToString() => m_Key ?? string.Empty;
    }
}
