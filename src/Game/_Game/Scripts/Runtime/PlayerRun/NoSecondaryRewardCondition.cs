/*
 * FSM condition that is true only when an objectives context exists and FillRewards with the false
 * flag yields no rewards. That is the same call MissionHasRewardTypeCondition makes for its
 * Secondary setting.
 */
using Rentetor.ValleLia.Missions;
using Rentetor.ValleLia.TacticMap.Objectives;
using Rentetor.Tools;
using Rentetor.Tools.FSM;
using System.Collections.Generic;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun
{
    [CreateAssetMenu(fileName = "NoSecondaryRewardCondition", menuName = "MetalSlug/PlayerRun/NoSecondaryRewardCondition")]
    internal class NoSecondaryRewardCondition : FsmCondition
    {
        [SerializeField] private ObjectivesContextReference _objectivesContext = null;

        public override bool IsValid()
        {
            // A missing or empty context gives false, so the condition does not hold without
            // mission data.
            if (_objectivesContext.IsNull() || _objectivesContext.Object == null)
            {
                return false;
            }

            using (PoolRewards(out List<MissionReward> rewards))
            {
                // The pooled list is released when the using block exits, after the count has been
                // read.
                return rewards.Count <= 0;
            }
        }

        private PoolableList<MissionReward> PoolRewards(out List<MissionReward> rewards)
        {
            PoolableList<MissionReward> ret = PoolableList<MissionReward>.Pool(out rewards);

            _objectivesContext.Object.FillRewards(rewards, false);

            return ret;
        }
    }
}
