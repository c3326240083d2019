// Stand-in for Unity Localization's TableReference (not the real package): names a table collection by name or by Guid.
using System;
using UnityEngine;

namespace UnityEngine.Localization.Tables
{
    [Serializable]
    public struct TableReference
    {
        public enum Type { Empty, Guid, Name }

        [SerializeField] private string m_TableCollectionName;

        public Type ReferenceType => string.IsNullOrEmpty(m_TableCollectionName) ? Type.Empty
            : m_TableCollectionName.StartsWith(GuidPrefix, StringComparison.Ordinal) ? Type.Guid : Type.Name;

        public string TableCollectionName => ReferenceType == Type.Name ? m_TableCollectionName : null;

        public Guid TableCollectionNameGuid => ReferenceType == Type.Guid ? Guid.Parse(m_TableCollectionName.Substring(GuidPrefix.Length)) : Guid.Empty;

        private const string GuidPrefix = "GUID:";

        public static implicit operator TableReference(string tableCollectionName) => new TableReference { m_TableCollectionName = tableCollectionName };
        public static implicit operator TableReference(Guid tableCollectionNameGuid)
            => new TableReference { m_TableCollectionName = tableCollectionNameGuid == Guid.Empty ? null : GuidPrefix + tableCollectionNameGuid.ToString("N") };

        public override string ToString() => ReferenceType == Type.Empty ? "TableReference(Empty)" : $"TableReference({m_TableCollectionName})";
    }
}
