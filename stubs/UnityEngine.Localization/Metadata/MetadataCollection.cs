// Stand-in for Unity Localization's metadata (not the real package): IMetadata items attached to a table entry.
using System;
using System.Collections.Generic;

namespace UnityEngine.Localization.Metadata
{
    public interface IMetadata { }

    [Serializable]
    public class MetadataCollection
    {
        [SerializeReference] private List<IMetadata> m_Items = new List<IMetadata>();

        public IList<IMetadata> MetadataEntries => m_Items;

        public void AddMetadata(IMetadata md) => m_Items.Add(md);
        public TObject GetMetadata<TObject>() where TObject : IMetadata => m_Items.Find(md => md is TObject) is TObject found ? found : default;
    }
}
