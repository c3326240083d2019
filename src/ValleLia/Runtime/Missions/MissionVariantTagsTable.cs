using System;
using System.Collections.Generic;
using UnityEngine;

namespace Rentetor.ValleLia.Missions
{
    /// <summary>The variants of missions (night, sandstorm...) by their tags: a mission placed on the map gets one of its own.</summary>
    [CreateAssetMenu(fileName = "MissionVariantTagsTable", menuName = "ValleLia/Missions/MissionVariantTagsTable")]
    public class MissionVariantTagsTable : RentetorScriptableObject
    {
        [Serializable]
        private struct SEntry
        {
            public MissionSheet mission;
            public List<string> tags;
        }

        [SerializeField] private List<SEntry> _entries = new List<SEntry>();

        public void FillTags(MissionSheet mission, List<string> tags)
        {
            foreach (SEntry entry in _entries)
            {
                if (entry.mission == mission && entry.tags != null) tags.AddRange(entry.tags);
            }
        }
    }
}
