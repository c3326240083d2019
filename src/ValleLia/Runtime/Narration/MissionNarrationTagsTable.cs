/*
 * Looks a mission up in its entries and appends that entry's tags to the caller's list.
 */
using System;
using System.Collections.Generic;
using Rentetor.ValleLia.Missions;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.Narration
{
    /// <summary>The narration tags of each mission: a mission's lines are those filed under its tags.</summary>
    [CreateAssetMenu(fileName = "MissionNarrationTagsTable", menuName = "ValleLia/Narration/MissionNarrationTagsTable")]
    public class MissionNarrationTagsTable : RentetorScriptableObject
    {
        [Serializable]
        public class Entry
        {
            public MissionSheet mission;
            public List<MissionNarrationTag> tags = new List<MissionNarrationTag>();
        }

        [SerializeField] private List<Entry> _entries = new List<Entry>();

        public void FillTags(MissionSheet mission, List<MissionNarrationTag> tags)
        {
            // Only the first entry for the mission counts. A mission with no entry adds nothing
            // and leaves the list as it was.
            Entry entry = _entries.Find(e => e.mission == mission);
            // Appends without clearing the list first.
            if (entry != null) tags.AddRange(entry.tags);
        }
    }
}
