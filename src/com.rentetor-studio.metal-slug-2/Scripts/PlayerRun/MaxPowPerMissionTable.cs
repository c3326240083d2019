/*
 * Table that maps a main and secondary objective pair to a maximum POW count.
 */
using Rentetor.ValleLia.Missions;
using System.Collections.Generic;

using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun
{
    public class MaxPowPerMissionTable : RentetorScriptableObject
    {
        [SerializeField]
        private List<SEntry> _entries;

        /// <summary>
        /// Returns the first entry matching both objectives, failing that the last entry with the
        /// same main and no secondary, and failing that 0 from the default struct. E.g. with
        /// entries (A, none, 2) and (A, B, 5), the pair (A, B) gives 5, (A, C) gives 2 and (D, B)
        /// gives 0.
        /// </summary>
        public int MaxPows(MissionObjectiveType main, MissionObjectiveType secondary)
        {
            var noSecondaryEntry = new SEntry();

            foreach(var entry in _entries)
            {
                if(main != entry.main)
                    continue;

                if(secondary != entry.secondary)
                {
                    if(entry.secondary == null)
                        noSecondaryEntry = entry;

                    continue;
                }

                return entry.maxPOWs;
            }

            return noSecondaryEntry.maxPOWs;
        }

        [System.Serializable]
        private struct SEntry
        {
            public MissionObjectiveType main;
            public MissionObjectiveType secondary;

            public int maxPOWs;
        }
    }
}
