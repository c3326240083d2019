/*
 * Passes when the current region is the one this sequence reports at its fail step. The sequence
 * must validate, and its first _regionIndex regions must equal the first _regionIndex completed
 * regions in order.
 */
using Rentetor.ValleLia.Campaigns;
using Rentetor.Tools;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.Narration
{
    [CreateAssetMenu(fileName = "RegionSequenceStepCondition", menuName = "MetalSlug/PlayerRun/Narration/Conditions/RegionSequenceStepCondition")]
    internal class RegionSequenceStepCondition : DialogCondition
    {
        [SerializeField]
        private RegionSequenceSheet _sequence = null;
        [SerializeField]
        private CampaignRunData _campaignRun = null;
        [SerializeField]
        private FullRunData _fullRun = null;
        [SerializeField]
        private int _regionIndex = 0;

        protected override bool Compute()
        {
            if (!_campaignRun.TryGetCurrentRegion(out var currentRegion))
                return false;

            using (PoolableList<RegionSheet>.Pool(out var completedRegions))
            using (PoolableList<RegionSheet>.Pool(out var sequenceRegions))
            using (PoolableList<string>.Pool(out var completedMissions))
            {
                _fullRun.FillCompletedRegions(completedRegions);
                _fullRun.FillCompletedMissions(completedMissions);

                if (!_sequence.ValidateSequence(completedRegions, completedMissions, out var fail))
                    return false;

                _sequence.FillRegions(sequenceRegions);
                // Completed regions must be at least _regionIndex long to index them. The sequence
                // must be longer than _regionIndex, since an index equal to its length would have
                // no region left to play.
                if (_regionIndex > completedRegions.Count || _regionIndex >= sequenceRegions.Count)
                    return false;

                // With _regionIndex 0 this loop does nothing, and only validation and the region
                // match decide the result.
                for (int i = 0; i < _regionIndex; ++i)
                {
                    if (completedRegions[i] != sequenceRegions[i])
                        return false;
                }

                return fail != null && currentRegion == fail.Region;
            }
        }
    }
}
