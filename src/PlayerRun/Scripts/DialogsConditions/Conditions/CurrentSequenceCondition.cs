/*
 * Decides whether the current region of the campaign run is the region this sequence reports at
 * its fail step. It reads the completed regions and missions from the full run into pooled lists,
 * and validates the sequence against them. The result is true only when validation passes and the
 * reported fail step's region is the current one.
 */
using Rentetor.ValleLia.Campaigns;
using Rentetor.Tools;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.Narration
{
    internal class CurrentSequenceCondition : DialogCondition
    {
        [SerializeField]
        private RegionSequenceSheet _sequence = null;
        [SerializeField]
        private CampaignRunData _campaignRun = null;
        [SerializeField]
        private FullRunData _fullRun = null;

        protected override bool Compute()
        {
            // With no current region there is nothing to match against, so the result is false.
            if (!_campaignRun.TryGetCurrentRegion(out var currentRegion))
                return false;

            // Each pooled list goes back to its pool when its using block ends, so none of them
            // may be kept after Compute returns.
            using (PoolableList<RegionSheet>.Pool(out var completedRegions))
            using (PoolableList<RegionSheet>.Pool(out var sequenceRegions))
            using (PoolableList<string>.Pool(out var completedMissions))
            {
                _fullRun.FillCompletedRegions(completedRegions);
                _fullRun.FillCompletedMissions(completedMissions);

                if (!_sequence.ValidateSequence(completedRegions, completedMissions, out var fail))
                    return false;

                // A null fail gives false even when validation passes.
                return fail != null && fail.Region == currentRegion;
            }
        }
    }
}
