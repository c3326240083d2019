/*
 * Decides whether the current combat should be the true-ending fight. A forced flag on the boss
 * controller passes at once. Otherwise every listed requirement must be valid, and the region
 * sequence must be completed from the run save's completed regions and missions. The region being
 * played must also be the true-ending region. A sequence set through
 * OverrideSequenceForPostTrueEnding replaces the serialized one.
 */
using System.Collections.Generic;
using Rentetor.ValleLia.Bosses.JupiterKing;
using Rentetor.ValleLia.Campaigns;
using Rentetor.Tools;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.Narration
{
    [CreateAssetMenu(fileName = "TrueEndingCombatCondition" , menuName = "ValleLia/PlayerRun/Narration/Conditions/TrueEndingCombatCondition")]
    internal class TrueEndingCombatCondition : DialogCondition
    {
        [SerializeField] private JupiterKingController _jupiterKingController   = null;
        [SerializeField] private List<DialogCondition> _requirements            = null;
        [SerializeField] private RegionSequenceSheet   _sequence                = null;
        [SerializeField] private RegionSheet           _trueEndingRegion        = null;
        [SerializeField] private FullRunData           _fullRunSave             = null;
        [SerializeField] private bool                  _validateInAnyOrder;

        /// <summary>
        /// Not serialized, so it holds only what OverrideSequenceForPostTrueEnding assigned while
        /// running.
        /// </summary>
        private RegionSequenceSheet _overrideSequence = null;

        internal RegionSheet TrueEndingRegion => _trueEndingRegion;

        internal void OverrideSequenceForPostTrueEnding(RegionSequenceSheet regionSequence) => _overrideSequence = regionSequence;

        protected override bool Compute()
        {
            if(_jupiterKingController.IsNotNull() && _jupiterKingController.ForceTrueEnding) return true;
            if(!CheckRequirement()) return false;

            using(PoolableList<RegionSheet>.Pool(out List<RegionSheet> completedRegions))
            using(PoolableList<string>.Pool(out List<string> completedMissions))
            {
                _fullRunSave.FillCompletedRegions(completedRegions);
                _fullRunSave.FillCompletedMissions(completedMissions);

                // With no current region, the last completed region counts as current and is taken
                // out of the completed list before the sequence check.
                if(!_fullRunSave.CurrentCampaign.TryGetCurrentRegion(out RegionSheet current))
                {
                    current = completedRegions.RemoveAndGetLast();
                }

                // The override sequence wins over _sequence, and both checks must hold.
                return (_overrideSequence.Safe() ?? _sequence).CheckSequenceCompleted(completedRegions , completedMissions , current , _validateInAnyOrder) 
                       && _trueEndingRegion == current;
            }
        }

        private bool CheckRequirement()
        {
            foreach(DialogCondition requirement in _requirements)
            {
                if (!requirement.IsValid) return false;
            }
            return true;
        }
    }
}
