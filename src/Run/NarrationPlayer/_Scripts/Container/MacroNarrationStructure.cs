/*
 * Holds the campaign's story layout as an asset: an ordered list of main region sequences, one
 * true-ending sequence, and a post-true-ending template that is cloned at play time. Condition
 * checks decide which stage is active. The TryGet methods take a snapshot of completed regions and
 * mission ids and ask a sequence to validate itself, which yields the next region and mission. The
 * post-true-ending clone is held in a private property whose setter also passes it to the
 * true-ending combat condition. Callers must generate or restore that clone before querying it,
 * and clear it to destroy it.
 */
using System.Collections.Generic;
using Rentetor.ValleLia.Campaigns;
using Rentetor.ValleLia.Missions;
using Rentetor.Tools;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.Narration
{
    [CreateAssetMenu(fileName = "MacroNarrationStructure",
                     menuName = "MetalSlug/PlayerRun/Narration/MacroNarrationStructure")]
    public class MacroNarrationStructure : RentetorScriptableObject
    {
        /// <summary>
        /// Order matters, because both TryGetCurrentSequence overloads return the first sequence
        /// here that validates and skip every later one.
        /// </summary>
        [SerializeField] private List<RegionSequenceSheet> _sequences;
        /// <summary>
        /// Serves the true-ending stage, and it adds its own mission exclusions until it reports
        /// completion.
        /// </summary>
        [SerializeField] private RegionSequenceSheet _trueEndingSequences;
        
        [SerializeField] private DialogCondition _unlock;
        [SerializeField] private DialogCondition _unlockTrueEnding;

        /// <summary>
        /// Stored as a sub-asset. It supplies the true-ending region, and the property setter below
        /// hands it the post-true-ending clone.
        /// </summary>
        [SerializeField,
         Rentetor.Attributes.Drawers.SubassetDrawer(AssetName = " TrueEnding Combat.condition")]
        private TrueEndingCombatCondition _trueEndingCombatCondition;

        [SerializeField] private DialogCondition _trueEndingComplete;
        [SerializeField] private MissionSheet _trueEndingMission;
        
        /// <summary>
        /// The template asset itself is never changed; the runtime clone lives in the private field
        /// below, which Unity does not serialize.
        /// </summary>
        [SerializeField] private RegionSequenceSheet _postTrueEndingSequenceTemplate;
        private RegionSequenceSheet _postTrueEndingSequenceInstance;

        private RegionSequenceSheet PostTrueEndingSequenceInstance
        {
            get => _postTrueEndingSequenceInstance;
            // Every assignment, including null when the clone is cleared, is forwarded to the
            // combat condition, so the two stay in step.
            set
            {
                _postTrueEndingSequenceInstance = value;
                _trueEndingCombatCondition.OverrideSequenceForPostTrueEnding(value);
            }
        }
        
        public bool CheckUnlockCondition() => _unlock.IsValid;
        /// <summary>
        /// Later stages also require the base unlock, except CheckPostTrueEndingCondition, which
        /// depends only on _trueEndingComplete.
        /// </summary>
        public bool CheckUnlockTrueEndingCondition() => CheckUnlockCondition() && _unlockTrueEnding.IsValid;
        public bool CheckTrueEndingCombatCondition() => CheckUnlockCondition() && _trueEndingCombatCondition.IsValid;
        public bool CheckPostTrueEndingCondition() => _trueEndingComplete.IsValid;
        
        /// <summary>
        /// Returns false at the first main sequence that is not completed. An empty list yields
        /// true.
        /// </summary>
        internal bool EvaluateTrueEndingUnlockCondition()
        {
            foreach (var sequence in _sequences)
            {
                if (!sequence.IsCompleted())
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Both parts are required: the combat condition must be valid, and the true-ending
        /// mission's id must be among the completed ones. The pooled list belongs to the using
        /// block and must not escape it.
        /// </summary>
        internal bool EvaluateTrueEndingCompletedCondition(FullRunData fullRunData)
        {
            using (fullRunData.PoolCompletedMissions(out var missions))
            {
                return _trueEndingCombatCondition.IsValid && missions.Contains(_trueEndingMission.UniqueId);
            }
        }

        /// <summary>
        /// Clones the template and then randomizes the clone's region order with the seed. Because
        /// of the setter, the combat condition receives the clone before it is randomized.
        /// </summary>
        internal RegionSequenceSheet GenerateNewPostTrueEndingSequence(int seed)
        {
            PostTrueEndingSequenceInstance = CreateSequenceInstance(_postTrueEndingSequenceTemplate);
            PostTrueEndingSequenceInstance.RandomizeRegionOrder(seed);
            return PostTrueEndingSequenceInstance;
        }

        /// <summary>
        /// Rebuilds the clone from a saved region order. Any existing clone is destroyed first,
        /// then a fresh copy of the template gets the given regions.
        /// </summary>
        internal RegionSequenceSheet RestorePostTrueEndingSequence(List<RegionSheet> regions)
        {
            ClearPostTrueEndingSequence();
            
            PostTrueEndingSequenceInstance = CreateSequenceInstance(_postTrueEndingSequenceTemplate);
            PostTrueEndingSequenceInstance.RestoreRegionOrder(regions);
            return PostTrueEndingSequenceInstance;
        }

        internal void ClearPostTrueEndingSequence()
        {
            // Destroys the clone. The null assignment that follows also passes null on to the
            // combat condition.
            PostTrueEndingSequenceInstance.SafeDestroy();
            PostTrueEndingSequenceInstance = null;
        }

        /// <summary>
        /// Appends to the list without clearing it: first the exclusions of every main sequence
        /// that is not completed, then those of the true-ending sequence if it is not completed.
        /// </summary>
        public void FillExcludeMissions(List<MissionSheet> missions)
        {
            foreach (var sequence in _sequences)
            {
                if (!sequence.IsCompleted())
                    sequence.FillAllExcludeMissions(missions);
            }
            
            if(!_trueEndingSequences.IsCompleted())
                _trueEndingSequences.FillAllExcludeMissions(missions);
        }

        /// <summary>
        /// The first main sequence whose next entry lies in current wins. When current is null, the
        /// next entry of any region is accepted.
        /// </summary>
        public bool TryGetCurrentSequence(List<RegionSheet> completedRegions, List<string> completedMissions, RegionSheet current, out RegionSequenceSheet sequence, out MissionSheet mission)
        {
            foreach (var sequenceSheet in _sequences)
            {
                if (!TryGetSequenceNextMission(completedRegions, completedMissions, current, sequenceSheet, out mission)) 
                    continue;
                
                sequence = sequenceSheet;
                return true;
            }

            sequence = null;
            mission = null;
            return false;
        }
        
        /// <summary>
        /// Has no region filter. A sequence can validate with a null entry, and then this returns
        /// true while region and mission are both null.
        /// </summary>
        public bool TryGetCurrentSequence(List<RegionSheet> completedRegions, List<string> completedMissions, out RegionSequenceSheet sequence, out RegionSheet region, out MissionSheet mission)
        {   
            foreach (var sequenceSheet in _sequences)
            {
                if (!sequenceSheet.ValidateSequence(completedRegions, completedMissions, out var entry))
                    continue;

                sequence = sequenceSheet;
                region = entry?.Region;
                mission = entry?.Mission;
                return true;
            }

            sequence = null;
            region = null;
            mission = null;
            return false;
        }

        /// <summary>
        /// The true-ending region is reported whatever the return value is.
        /// </summary>
        public bool TryGetTrueEndingSequence(List<RegionSheet> completedRegions, List<string> completedMissions,
            RegionSheet current, out RegionSequenceSheet sequence, out RegionSheet trueEndingRegion)
        {
            trueEndingRegion = _trueEndingCombatCondition.TrueEndingRegion;
            return TryGetTrueEndingSequence(completedRegions, completedMissions, current, out sequence, out MissionSheet _);
        }

        public bool TryGetTrueEndingSequence(List<RegionSheet> completedRegions, List<string> completedMissions,
            RegionSheet current, out RegionSequenceSheet sequence, out MissionSheet mission)
        {
            sequence = _trueEndingSequences;
            // Once the combat condition is valid, the fixed true-ending mission is returned
            // without consulting the sequence or the current region.
            if (_trueEndingCombatCondition.IsValid)
            {
                mission = _trueEndingMission;
                return true;
            }
            return TryGetSequenceNextMission(completedRegions,  completedMissions, current, sequence, out mission);
        }

        public bool TryGetPostTrueEndingSequence(out RegionSequenceSheet sequence, out RegionSheet trueEndingRegion)
        {
            // Only reports whether a clone exists. The region always comes from the combat
            // condition.
            sequence = PostTrueEndingSequenceInstance;
            trueEndingRegion = _trueEndingCombatCondition.TrueEndingRegion;
            return sequence.IsNotNull();
        }

        public bool TryGetPostTrueEndingSequence(List<RegionSheet> completedRegions, List<string> completedMissions,
            RegionSheet current, out RegionSequenceSheet sequence, out MissionSheet mission)
        {
            // Uses the current clone, so GenerateNewPostTrueEndingSequence or
            // RestorePostTrueEndingSequence must have run first.
            sequence = PostTrueEndingSequenceInstance;
            return TryGetSequenceNextMission(completedRegions, completedMissions, current, sequence, out mission);
        }

        public bool TryGetTrueEndingRegionIndex(RegionSheet nextRegion, out int index)
        {
            return _trueEndingSequences.TryGetIndex(nextRegion, out index);
        }

        public RegionSequenceSheet GetTrueEndingSequence()
        {
            return _trueEndingSequences;
        }

        /// <summary>
        /// Fails in three cases: the sequence does not validate, it validates with no next entry,
        /// or the entry's region differs from a non-null current. mission stays null on every
        /// failure.
        /// </summary>
        private bool TryGetSequenceNextMission(List<RegionSheet> completedRegions, List<string> completedMissions, RegionSheet current, RegionSequenceSheet sequence, out MissionSheet mission)
        {
            mission = null;
            if (!sequence.ValidateSequence(completedRegions, completedMissions, out var entry))
                return false;

            if (entry == null)
                return false;

            if (current != null && entry.Region != current)
                return false;
            
            mission = entry.Mission;
            return true;
        }

        private RegionSequenceSheet CreateSequenceInstance(RegionSequenceSheet template)
            => this.InstantiatePlaymodeOnly(template);
    }
}
