/*
 * FSM condition that is true when the current objectives context holds at least one reward whose
 * type is in the expected list and whose amount is not the forbidden value. The type setting
 * chooses which rewards are examined: all of them, main only, or non-main only.
 */
using Rentetor.ValleLia.Missions;
using Rentetor.ValleLia.TacticMap.Objectives;
using Rentetor.Tools;
using Rentetor.Tools.FSM;
using System.Collections.Generic;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun
{
    [CreateAssetMenu(fileName = "MissionHasRewardTypeCondition", menuName = "MetalSlug/PlayerRun/MissionHasRewardTypeCondition")]
    internal class MissionHasRewardTypeCondition : FsmCondition
    {
        /// <summary>
        /// Picks which rewards PoolRewards collects: Any passes no flag to FillRewards, Main passes
        /// true, and Secondary passes false.
        /// </summary>
        [System.Serializable]
        public enum EType
        {
            Any = 0,
            Main = 1,
            Secondary = 2
        }

        [SerializeField] private ObjectivesContextReference _objectivesContext = null;
        [SerializeField] private List<MissionRewardType> _expectedRewardTypes = null;
        /// <summary>
        /// With the default of -1, a reward of amount -1 never counts; setting it to 0 would make a
        /// zero-amount reward of an expected type be ignored.
        /// </summary>
        [SerializeField] private int _forbiddenValue = -1;
        [SerializeField] private EType _type = EType.Any;

        public override bool IsValid()
        {
            // A missing context reference, or one holding no object, counts as not valid rather
            // than throwing.
            if (_objectivesContext.IsNull() || _objectivesContext.Object == null)
            {
                return false;
            }

            //check is there one reward that has the expected type?
            using (PoolRewards(out List<MissionReward> rewards))
            {
                foreach (MissionReward reward in rewards)
                {
                    if (!_expectedRewardTypes.Contains(reward.RewardType))
                    {
                        continue;
                    }

                    if (reward.RewardAmount == _forbiddenValue)
                    {
                        continue;
                    }

                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// The caller owns the returned pooled list and must dispose it, as IsValid does with its
        /// using block; the list is already filled when it is returned.
        /// </summary>
        private PoolableList<MissionReward> PoolRewards(out List<MissionReward> rewards)
        {
            PoolableList<MissionReward> ret = PoolableList<MissionReward>.Pool(out rewards);
            switch (_type)
            {
                case EType.Any:
                    _objectivesContext.Object.FillRewards(rewards);
                    break;
                case EType.Main:
                    _objectivesContext.Object.FillRewards(rewards, true);
                    break;
                case EType.Secondary:
                    _objectivesContext.Object.FillRewards(rewards, false);
                    break;
            }
            return ret;
        }
    }
}
