/*
 * Reacts to the extra coin ability with a pair-specific line. The first configured pair whose
 * reacting sheet has a unit in the player party, and whose revived sheet matches the sheet of the
 * referenced coin target, supplies the speaker. Each matching pair gets its own percentage roll,
 * so a failed roll moves on to the next pair instead of ending the check.
 */
using System.Collections.Generic;
using Rentetor.ValleLia.Abilities;
using Rentetor.ValleLia.Characters;
using Rentetor.ValleLia.TacticMap.Narration;
using Rentetor.Tools;
using UnityEngine;

namespace Rentetor.ValleLia.TacticMap.SpecialActions
{
    [CreateAssetMenu(fileName = "ExtraCoinPairsNarReactSaCondition", menuName = "ValleLia/TacticMap/Narration/ExtraCoinPairsNarReactSaCondition")]
    public class ExtraCoinPairsNarReactSaCondition : CharacterNarrationReactionSACondition
    {
        [SerializeField] private CharacterParty _playerParty;
        [SerializeField] private Ability _extraCoin;
        [SerializeField] private CharacterInstanceReference _extraCoinTargetReference;
        [SerializeField] private List<CharacterPair> _reactionPairs;
        [SerializeField] private int _probability = 100;

        public override bool EvaluateCondition(SAContext action, CharacterNarrationContext context)
        {
            if (action.ability != _extraCoin)
            {
                return false;
            }

            foreach (CharacterPair characterPair in _reactionPairs)
            {
                // The roll is evaluated last, only for pairs where both sheet checks already
                // passed. With a probability of 50 and two matching pairs, the chance that either
                // fires is 75 percent.
                if (_playerParty.TryGetUnit(characterPair.reactingCharacter, out var reactingUnit) && _extraCoinTargetReference.Object.Sheet == characterPair.revivedCharacter && RandomHelper.Roll100(_probability))
                {
                    context.speaker = reactingUnit;
                    return true;
                }
            }

            return false;
        }

        #region Inner

        /// <summary>
        /// Links the sheet that speaks to the sheet of the coin target that triggers the line.
        /// </summary>
        [System.Serializable]
        private class CharacterPair
        {
            public CharacterSheet reactingCharacter;
            public CharacterSheet revivedCharacter;
        }

        #endregion
    }
}
