/*
 * Runs as a state-machine transition that fills the arsenal mod entries when it is entered. GetRun
 * reads the weapon count from the current mission's arsenal reward. It looks in the configured
 * reward category first and then in the other one. It then yields the fill routine for that count,
 * seeded by the current strategic map node.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Rentetor.ValleLia.Characters;
using Rentetor.ValleLia.Missions;
using Rentetor.ValleLia.StrategicMap;
using Rentetor.Tools;
using Rentetor.Tools.Extensions;
using Rentetor.Tools.FSM;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.ArsenalMod
{
    internal class InitArsenalModTransition : TransitionView
    {
        [SerializeField]
        private StrategicMapContext _mapContext = null;
        [SerializeField]
        private MissionSheetReference _mission = null;
        [SerializeField]
        private MissionRewardType _arsenalType = null;
        [SerializeField]
        private FillArsenalModEntries _fillArsenalMod = null;

        protected override IEnumerator GetRun()
        {
            // The count is computed before the fill starts, so the fill routine always receives
            // the count for the mission as it is at that moment.
            int weaponsCount = GetWeaponsCount();
            yield return _fillArsenalMod.Fill(weaponsCount, _mapContext.CurrentNodeSeed).ForeachTime(0.033f);
        }

        private int GetWeaponsCount()
        {
            // Stays -1 when the mission has no arsenal reward in either category, and that -1 is
            // passed to Fill unchanged.
            int count = -1;
            if (_mission.Object.TryGetRewardOfType(_arsenalType, out var reward, _rewardType))
            {
                count = reward.RewardAmount;
            }
            else
            if (_mission.Object.TryGetRewardOfType(_arsenalType, out reward, GetOtherReward()))
            {
                count = reward.RewardAmount;
            }
            return count;
        }

        private EMissionRewardCategory GetOtherReward()
        {
            // Flips between the two categories: with FirstReward configured this returns
            // SecondReward, and any other setting returns FirstReward.
            return _rewardType == EMissionRewardCategory.FirstReward ? EMissionRewardCategory.SecondReward : EMissionRewardCategory.FirstReward;
        }

        [SerializeField]
        private EMissionRewardCategory _rewardType = EMissionRewardCategory.FirstReward;
    }
}
