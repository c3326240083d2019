/*
 * Per-mission override table for the maximum POW count, consulted before the objective-based
 * table.
 */
using Rentetor.ValleLia.Missions;
using System.Collections.Generic;

using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun
{
    public class OverrideMaxPowPerMissionTable : RentetorScriptableObject
    {
        [SerializeField]
        private List<SEntry> _entries;

        /// <summary>
        /// Linear search in which the first entry for the mission wins. A mission with no entry
        /// reports false and 0.
        /// </summary>
        public bool TryGetMaxPows(MissionSheet mission, out int maxPOWs)
        {     
            foreach(var entry in _entries)
            {
                if(mission != entry.mission)
                    continue;

                maxPOWs = entry.maxPOWs;
                return true;
            }

            maxPOWs = 0;
            return false;
        }

        [System.Serializable]
        private struct SEntry
        {
            public MissionSheet mission;

            public int maxPOWs;
        }
    }
}
