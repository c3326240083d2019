/*
 * Passes when at least one living player unit has no positive surge, and picks one such unit at
 * random as the context speaker.
 */
using System.Collections.Generic;
using Rentetor.ValleLia.TacticMap.Adrenaline;
using Rentetor.ValleLia.TacticMap.Narration;
using UnityEngine;

namespace Rentetor.ValleLia.TacticMap.Flow
{
    [CreateAssetMenu(fileName = "EndTurnWithoutDodgeNarReacFlowCondition", menuName = "MetalSlug/TacticMap/Narration/EndTurnWithoutDodgeNarReacFlowCondition")]
    public class EndTurnWithoutDodgeNarReacFlowCondition : CharacterNarrationReactionFlowCondition
    {
        [SerializeField] private ApplyAdrenaline _applyAdrenaline;
        [SerializeField] private CharacterParty _playerParty;
        
        public override bool EvaluateCondition(CharacterNarrationContext context)
        {
            // Candidates are copied out so they remain after the pooled unit list is returned.
            List<CharacterInstance> eligibleUnits = new();

            using (_playerParty.PoolActualPlayerUnitsAlive(out List<CharacterInstance> units))
            {
                foreach (CharacterInstance unit in units)
                {
                    // Zero and negative surge both qualify: units at surge 0, 2 and 0 leave the
                    // two zero-surge units as candidates.
                    if (_applyAdrenaline.GetSurge(unit) <= 0)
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
