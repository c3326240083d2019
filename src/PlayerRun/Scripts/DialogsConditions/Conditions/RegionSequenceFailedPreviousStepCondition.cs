/*
 * Checks whether any listed region sequence reports, through FailedSequence, that the run failed
 * at the step just before _regionIndex. The run must also have exactly _regionIndex regions
 * completed. The completed regions and missions are read from the full run into pooled lists and
 * each sequence is tried until one matches.
 */
using System.Collections.Generic;
using Rentetor.ValleLia.Campaigns;
using Rentetor.ValleLia.StrategicMap;
using Rentetor.Tools;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.Narration
{
    internal class RegionSequenceFailedPreviousStepCondition : DialogCondition
    {
        [SerializeField]
        private SequencesList _sequences = null;
        [SerializeField]
        private CampaignRunData _campaignRun = null;
        [SerializeField]
        private StrategicMapContext _strategicMap = null;
        [SerializeField]
        private FullRunData _fullRun = null;
        [SerializeField, Range(1, 3)]
        private int _regionIndex = 0;

        protected override bool Compute()
        {
            // A current region is required even though its value is not compared.
            if (!_campaignRun.TryGetCurrentRegion(out var currentRegion))
                return false;

            using (PoolableList<RegionSheet>.Pool(out var completedRegions))
            using (PoolableList<string>.Pool(out var completedMissions))
            {
                _fullRun.FillCompletedRegions(completedRegions);
                _fullRun.FillCompletedMissions(completedMissions);

                foreach (var sequence in _sequences.Sequences)
                {
                    if (Valid(sequence, completedRegions, completedMissions))
                        return true;
                }

                return false;
            }
        }

        /// <summary>
        /// For example, with _regionIndex 2 the sequence must report a failed step of 1 and the run
        /// must have completed exactly 2 regions.
        /// </summary>
        private bool Valid(RegionSequenceSheet _sequence, List<RegionSheet> completedRegions, List<string> completedMissions)
        {
            if (!_sequence.FailedSequence(completedRegions, completedMissions, out var sequenceStep))
                return false;

            int completed = completedRegions.Count;

            return sequenceStep == _regionIndex - 1 && completed == _regionIndex;
        }
    }
}
