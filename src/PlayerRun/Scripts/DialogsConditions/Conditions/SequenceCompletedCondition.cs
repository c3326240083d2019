/*
 * Becomes true once every requirement condition reads valid and the sequence reports completion.
 * Completion is checked by CheckSequenceCompleted with the full run's completed regions and
 * missions and the current region of the current campaign. As a savable condition, it latches when
 * evaluated true.
 */
using System.Collections.Generic;
using Rentetor.ValleLia.Campaigns;
using Rentetor.Tools;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.Narration
{
    [CreateAssetMenu(fileName = "SequenceCompletedCondition", menuName = "MetalSlug/PlayerRun/Narration/Conditions/SequenceCompletedCondition")]
    internal class SequenceCompletedCondition : SavableDialogCondition
    {
        [SerializeField]
        private List<DialogCondition> _requirements = null;
        [SerializeField]
        private RegionSequenceSheet _sequence = null;
        [SerializeField]
        private FullRunData _fullRunSave = null;

        protected override bool Compute()
        {
            // Requirements are checked first, so the lists are not pooled when one fails.
            if (!CheckRequirement())
                return false;

            using (PoolableList<RegionSheet>.Pool(out var completedRegions))
            using (PoolableList<string>.Pool(out var completedMissions))
            {
                _fullRunSave.FillCompletedRegions(completedRegions);
                _fullRunSave.FillCompletedMissions(completedMissions);

                // Without a current region in the current campaign, the && stops and the result is
                // false.
                return _fullRunSave.CurrentCampaign.TryGetCurrentRegion(out var nextRegion) && _sequence.CheckSequenceCompleted(completedRegions, completedMissions, nextRegion, false);
            }
        }

        /// <summary>
        /// IsValid on a savable requirement reads its latched flag and does not compute it, while
        /// other conditions compute live. An empty list passes.
        /// </summary>
        private bool CheckRequirement()
        {
            foreach (var condition in _requirements)
            {
                if (!condition.IsValid)
                    return false;
            }

            return true;
        }
    }
}
