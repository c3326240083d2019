// Stand-in for Unity Localization's TableEntryReference (not the real package): names a table entry by key or by id.
using System;
using UnityEngine;

namespace UnityEngine.Localization.Tables
{
    [Serializable]
    public struct TableEntryReference
    {
        public enum Type { Empty, Name, Id }

        [SerializeField] private string m_Key;
        [SerializeField] private long m_KeyId;

        public Type ReferenceType => !string.IsNullOrEmpty(m_Key) ? Type.Name : m_KeyId != 0 ? Type.Id : Type.Empty;
        public string Key => m_Key;
        public long KeyId => m_KeyId;

        public static implicit operator TableEntryReference(string key) => new TableEntryReference { m_Key = key };
        public static implicit operator TableEntryReference(long keyId) => new TableEntryReference { m_KeyId = keyId };

        /// <summary>The key in <paramref name="sharedData"/>, or this reference's own key or id.</summary>
        public string ResolveKeyName(SharedTableData sharedData)
            => ReferenceType == Type.Id ? sharedData?.GetEntry(m_KeyId)?.Key ?? m_KeyId.ToString() : m_Key;

        public override string ToString() => ReferenceType switch { Type.Name => m_Key, Type.Id => m_KeyId.ToString(), _ => string.Empty };
    }
}
