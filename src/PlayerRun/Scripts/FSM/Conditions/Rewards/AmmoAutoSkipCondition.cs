/*
 * FSM condition that lets the ammo reward step be skipped when the current reward is of the ammo
 * type and is large enough for the whole party.
 */
using Rentetor.ValleLia.Missions;
using Rentetor.ValleLia.Missions.UI;
using Rentetor.Tools.FSM;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun
{
    [CreateAssetMenu(fileName = nameof(AmmoAutoSkipCondition) + ".condition.asset", menuName = "MetalSlug/PlayerRun/Rewards/Ammo/" + nameof(AmmoAutoSkipCondition))]
    internal class AmmoAutoSkipCondition : FsmCondition
    {
        #region Fields
        [SerializeField]
        private PartySaveData _playerParty = default;
        [SerializeField]
        private MissionRewardReference _missionReward = default;
        [SerializeField]
        private MissionRewardType _ammoType = default;
        #endregion

        #region Main
        public override bool IsValid()
        {
            return CheckCondition();
        }

        private bool CheckCondition()
        {
            MissionReward reward = _missionReward.SafeGetObject();
            // A missing reward yields null, which doesn't match a configured ammo type, so the
            // method returns false without reading the amount.
            if (reward?.RewardType != _ammoType) return false;
            // Example: with 3 party members, an amount of 3 or more skips and an amount of 2 does
            // not; 2 is the case where AmmoController asks for a character.
            return reward.RewardAmount >= _playerParty.Count;
        }
        #endregion
    }
}
