/*
 * Rerolls medal reward offers with one fresh seed shared by every configured filler. The reroll is
 * allowed only when the first filler has more candidates than the number of offers shown.
 */
using System.Collections.Generic;
using Rentetor.Tools;
using Rentetor.Tools.Extensions;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.Rerolls
{
    public class RerollMargaret : RerollImplementation
    {
        [SerializeField] 
        private int _rewardsCount = 3;
        [SerializeField]
        private RandomThreadAsset _random;
        [SerializeField]
        private List<FillMedalRewardsEntries> _fillMedal;
        
        public override void Perform()
        {
            int seed = _random.GetRandomSeed();
            foreach (FillMedalRewardsEntries fillMedal in _fillMedal)
                fillMedal.Fill(_rewardsCount, seed).Foreach();
        }

        public override bool Valid()
        {
            // An empty filler list makes the reroll invalid; only the first filler is consulted.
            if (_fillMedal.TryGet(0, out FillMedalRewardsEntries fillMargaret) == false)
                return false;
            // The comparison is strict: with 3 rewards shown, exactly 3 candidates gives false and
            // 4 candidates gives true.
            return fillMargaret.GetCandidatesCount() > _rewardsCount;
        }
    }
}
