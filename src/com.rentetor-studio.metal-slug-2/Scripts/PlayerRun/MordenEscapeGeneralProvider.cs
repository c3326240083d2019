/*
 * General provider that picks a boss to return, preferring bosses whose region's true-ending
 * mission is not yet completed.
 */
using Rentetor.ValleLia.Bosses.JupiterKing;
using Rentetor.ValleLia.Campaigns;
using Rentetor.ValleLia.LevelBuilding;
using Rentetor.ValleLia.PlayerRun.Narration;
using Rentetor.Tools;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun
{
    public class MordenEscapeGeneralProvider : GeneralProvider
    {
        [SerializeField]
        private List<Entry> _entries;

        [SerializeField]
        private RegionSequenceSheet _trueEnding;

        [SerializeField]
        private FullRunData _fullRun;

        public override BossSheet GetGeneral()
        {
            // Both lists come from pools and are disposed at method exit, so neither may be kept
            // beyond this call.
            using var _runs = _fullRun.PoolCompletedMissions(out List<string> completed);

            using var _remaining = PoolableList<BossSheet>.Pool(out List<BossSheet> remaining);

            foreach(Entry entry in _entries)
            {
                string missionId = _trueEnding.MissionId(entry.region);

                if(!completed.Contains(missionId))
                    remaining.Add(entry.boss);
            }

            // When every listed region's mission is completed, any entry's boss may be picked; an
            // empty entry list gives null.
            if(remaining.IsNullOrEmpty())
                return _entries.Random()?.boss;

            return remaining.Random();
        }

        [Serializable]
        private class Entry
        {
            public BossSheet boss;
            public RegionSheet region;
        }

    }
}
