/*
 * Passes when at least one living player unit has a surge of at least _requiredSurge, then picks
 * one such unit at random as the context speaker.
 */
using System.Collections.Generic;
using Rentetor.ValleLia.TacticMap.Adrenaline;
using Rentetor.ValleLia.TacticMap.Narration;
using UnityEngine;

namespace Rentetor.ValleLia.TacticMap.Flow
{
    [CreateAssetMenu(fileName = "EndTurnWithDodgeNarReacFlowCondition", menuName = "MetalSlug/TacticMap/Narration/EndTurnWithDodgeNarReacFlowCondition")]
    public class EndTurnWithDodgeNarReacFlowCondition : CharacterNarrationReactionFlowCondition
    {
        [SerializeField] private ApplyAdrenaline _applyAdrenaline;
        [SerializeField] private CharacterParty _playerParty;
        /// <summary>
        /// The threshold is inclusive: with the default 5, units at surge 4, 5 and 7 leave the
        /// units at 5 and 7 as candidates.
        /// </summary>
        [SerializeField] private int _requiredSurge = 5;
        
        public override bool EvaluateCondition(CharacterNarrationContext context)
        {
            // A separate list keeps the candidates after the pooled unit list is returned at the
            // end of the using block.
            List<CharacterInstance> eligibleUnits = new();

            using (_playerParty.PoolActualPlayerUnitsAlive(out List<CharacterInstance> units))
            {
                foreach (CharacterInstance unit in units)
                {
                    if (_applyAdrenaline.GetSurge(unit) >= _requiredSurge)
                    {
                        eligibleUnits.Add(unit);
                    }
                }
            }
            
            if (!eligibleUnits.IsNullOrEmpty())
            {
                context.speaker = eligibleUnits.Random();
                return true;
            }

            return false;
        }
    }
}
