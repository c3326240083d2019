/*
 * Fills the medal reward entries with the configured count, seeded from the current strategic map
 * node.
 */
using System.Collections;
using Rentetor.ValleLia.StrategicMap;
using Rentetor.Tools;
using Rentetor.Tools.Extensions;
using Rentetor.Tools.FSM;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.Outpost
{
    internal class InitMargaretMedalRewardTransition : TransitionView
    {
        [SerializeField] 
        private FillMedalRewardsEntries _fillMedal;
        [SerializeField] 
        private Values.IntValueRef _rewardCount;
        [SerializeField]
        private StrategicMapContext _mapContext;

        protected override IEnumerator GetRun()
        {
            int rewardCount = _rewardCount;
            int seed = _mapContext.CurrentNodeSeed;
            // The run yields on the ForeachTime walk of Fill's items with a 0.333 spacing value,
            // so the transition does not end until that walk completes.
            yield return _fillMedal.Fill(rewardCount, seed).ForeachTime(0.333f);
        }
    }
}
