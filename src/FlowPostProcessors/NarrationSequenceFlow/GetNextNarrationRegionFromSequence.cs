/*
 * Picks the next narration region, its campaign and a step context for the current run, and writes
 * them into three shared reference assets for later flow states to read. PostProcess gathers the
 * completed regions and missions from the run data. It then tries, in order, the post-true-ending
 * sequence, the true-ending sequence and the current sequence, and the first branch that applies
 * hands a sequence to SetCurrentSequence. SetCurrentSequence validates it and passes a region on
 * to SetNextRegion, which calls SetSequenceContext. A failed check calls Clear so that all three
 * references are nulled together. PostProcess returns false with a null coroutine on every path,
 * so the work is synchronous.
 */
using System.Collections;
using System.Collections.Generic;
using Rentetor.Attributes.Drawers;
using Rentetor.ValleLia.Campaigns;
using Rentetor.ValleLia.Missions;
using Rentetor.Tools;
using Rentetor.Tools.FSM;
using Rentetor.Tools.References;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.Narration
{
    [CreateAssetMenu(fileName = "GetNextNarrationRegionFromSequence", menuName = "MetalSlug/PlayerRun/Narration/GetNextNarrationRegionFromSequence")]
    internal class GetNextNarrationRegionFromSequence : FlowPostProcessor
    {
        [SerializeField] private RandomThreadAsset _random;
        [SerializeField] private MacroNarrationStructure _structure;
        [SerializeField] private FullRunData _fullRun;
        [SerializeField] private CampaignsTable _campaignsTable;
        [SerializeField] [SubassetDrawer(AssetName = ".regionReference")] private RegionSheetReference _nextRegion;
        [SerializeField] [SubassetDrawer(AssetName = ".campaignReference")] private CampaignSheetReference _nextCampaign;
        [SerializeField] private SequenceReference _sequenceReference;

        protected override bool PostProcess(out IEnumerator postProcess)
        {
            postProcess = null;
            // Both lists exist only inside these using blocks, so nothing may keep a reference to
            // them after PostProcess returns.
            using (PoolableList<RegionSheet>.Pool(out var regions))
            using (PoolableList<string>.Pool(out var missions))
            {
                _fullRun.FillCompletedRegions(regions);
                _fullRun.FillCompletedMissions(missions);
                // When the structure's unlock condition fails, no narration region applies and all
                // three outputs are cleared.
                if (!_structure.CheckUnlockCondition())
                {
                    Clear();
                    return false;
                }

                // The post-true-ending branch is checked before the true-ending one. If no stored
                // sequence exists, a new one is generated from a seed drawn from the random
                // thread. Both flags are passed as true, so GetMaxStep gives 4.
                if (_structure.CheckPostTrueEndingCondition())
                {
                    if (!_structure.TryGetPostTrueEndingSequence(out var sequence, out var region))
                    {
                        var randomSeed = _random.GetRandomSeed();
                        sequence = _structure.GenerateNewPostTrueEndingSequence(randomSeed);
                    }
                    SetCurrentSequence(regions, missions, sequence, region, true, true);
                    return false;
                }
                
                // Unlike the branch above, a missing true-ending sequence clears the outputs
                // instead of generating one. Only trueEnding is set, so the max step is 3.
                if (_structure.CheckUnlockTrueEndingCondition())
                {
                    if (!_structure.TryGetTrueEndingSequence(regions, missions, null, out var sequence, out RegionSheet region))
                    {
                        Clear();
                        return false;
                    }
                    SetCurrentSequence(regions, missions, sequence, region, true);
                    return false;
                }

                // The ordinary path needs at least one completed region; with none, the outputs
                // are cleared.
                if (regions.IsNullOrEmpty())
                {
                    Clear();
                    return false;
                }
                
                // Only the sequence is used here. The other two out values are discarded, so no
                // ending region is passed on, and the next region must come from the validated
                // entry.
                if (!_structure.TryGetCurrentSequence(regions, missions, out var currentSequence, out _, out _))
                {
                    Clear();
                    return false;
                }
                
                SetCurrentSequence(regions, missions, currentSequence);
            
                return false;
            }
        }

        /// <summary>
        /// The defaults fit the ordinary path: no ending region, and both flags false, so the max
        /// step is 2.
        /// </summary>
        private void SetCurrentSequence(List<RegionSheet> completedRegions, List<string> completedMissions, RegionSequenceSheet sequence = null, RegionSheet endingRegion = null, bool trueEnding = false, bool randomizedTrueEnding = false)
        {
            if (sequence.IsNull())
            {
                Clear();
                return;
            }
            
            // On an invalid sequence the outputs are cleared. Otherwise the entry's region wins,
            // and endingRegion is used only when the entry or its Region is null.
            if (!sequence.ValidateSequence(completedRegions, completedMissions, out var entry))
            {
                Clear();
                return;
            }
            
            SetNextRegion(entry?.Region ?? endingRegion, sequence, trueEnding, randomizedTrueEnding);
        }
        
        /// <summary>
        /// Nulls the region, the campaign and the sequence context in one step, so the three
        /// outputs are always reset together.
        /// </summary>
        private void Clear()
        {
            _nextRegion.SafeSetObject(null);
            _nextCampaign.SafeSetObject(null);
            _sequenceReference.SafeSetObject(null);
        }
        
        private void SetNextRegion(RegionSheet nextRegion, RegionSequenceSheet sequence, bool trueEnding, bool randomizedTrueEnding)
        {
            if (nextRegion.IsNull())
            {
                Clear();
                return;
            }
            // The region is stored before the campaign lookup, so it stays set even when no
            // campaign is found.
            _nextRegion.SafeSetObject(nextRegion);

            // The sequence context is written only when the region has a campaign in the table.
            if (_campaignsTable.TryGetCampaign(nextRegion, out var campaign))
            {
                _nextCampaign.SafeSetObject(campaign);
                SetSequenceContext(nextRegion, sequence, trueEnding, randomizedTrueEnding);
                return;
            }

            _nextCampaign.SafeSetObject(null);
        }

        private void SetSequenceContext(RegionSheet nextRegion, RegionSequenceSheet sequence, bool trueEnding, bool randomizedTrueEnding)
        {
            var playerCurrentStep = _fullRun.GetRegionCompletedCount();
            var maxStep = GetMaxStep(trueEnding, randomizedTrueEnding);
            // The step is the completed-region count, plus one on true-ending paths. For example,
            // 2 completed regions on a true ending give currentStep 3, against a maxStep of 3 or
            // 4.
            var currentStep = trueEnding ? playerCurrentStep + 1 : playerCurrentStep;

            int descriptionIndex;
            // True endings use the structure's own index for the region when it has one. Otherwise
            // the index is currentStep - 1, so 2 completed regions on the ordinary path give index
            // 1.
            if (trueEnding && _structure.TryGetTrueEndingRegionIndex(nextRegion, out var trueEndingIndex))
            {
                descriptionIndex = trueEndingIndex;
            }
            else
            {
                descriptionIndex = currentStep - 1;
            }

            if (trueEnding)
            {
                // On true endings the context holds the structure's true-ending sequence, not the
                // one that was validated.
                sequence = _structure.GetTrueEndingSequence();
            }
            
            var context = new SequenceContext
            {
                sheet = sequence,
                currentStep = currentStep,
                maxStep = maxStep,
                stepDescriptionIndex = descriptionIndex,
            };
            _sequenceReference.SafeSetObject(context);
        }

        private int GetMaxStep(bool trueEnding, bool randomizedTrueEnding)
        {
            // randomizedTrueEnding is checked first, so both flags true give 4. trueEnding alone
            // gives 3, and otherwise the result is 2.
            if (randomizedTrueEnding)
                return 4;
            if (trueEnding)
                return 3;
            return 2;
        }
    }
}
