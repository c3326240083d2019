/*
 * Decides whether an attack should trigger a spoken reaction to a fallen ally, and chooses the
 * speaker by writing it into context.speaker. When the specific-ally option is on and both sheets
 * are assigned, only the named ally's death counts, and the named reacting unit speaks if it is
 * still alive in the party. Otherwise, any killed unit that belongs to the player party and is not
 * an assist triggers the reaction, and a random living player speaks.
 */
using System.Linq;
using Rentetor.ValleLia.Characters;
using Rentetor.ValleLia.TacticMap.Narration;
using Rentetor.Tools;
using UnityEngine;

namespace Rentetor.ValleLia.TacticMap.Attack
{
    [CreateAssetMenu(fileName = "AllyDiedNarReacAttackCondition", menuName = "ValleLia/TacticMap/Narration/AllyDiedNarReacAttackCondition")]
    public class AllyDiedNarReacAttackCondition : CharacterNarrationReactionAttackCondition
    {
        [SerializeField] private CharacterParty _playerParty;

        /// <summary>
        /// When true and both sheets below are assigned, the any-ally check is skipped and only the
        /// one named pair is tested.
        /// </summary>
        [SerializeField] private bool _specificAlly;
        [SerializeField] private CharacterSheet _reactingCharacter;
        [SerializeField] private CharacterSheet _allySheet;
        public override bool EvaluateAttack(AttackContext attack, CharacterNarrationContext context)
        {
            if (_specificAlly && _reactingCharacter.IsNotNull() && _allySheet.IsNotNull())
            {
                return SpecificCheck(attack, context);
            }
            // Both pooled collections are released when the using blocks end, including on the
            // early return from inside the loop.
            using (_playerParty.PoolActualPlayerUnitsAlive(out var alivePlayers))
            using (attack.PoolUnitsKilledRecursive(out var killedTargets))
            {
                foreach (CharacterInstance killedTarget in killedTargets)
                {
                    // Assist units are excluded, so their death alone triggers nothing. The first
                    // qualifying victim ends the search.
                    if (_playerParty.TryGetUnit(killedTarget.Sheet, out _) && !_playerParty.IsAssist(killedTarget))
                    {
                        context.speaker = alivePlayers.Random();
                        return true;
                    }
                }
            }

            return false;
        }

        private bool SpecificCheck(AttackContext attack, CharacterNarrationContext context)
        {
            if(!Team(out var react, out var ally))
                return false;
            using (attack.PoolUnitsKilledRecursive(out var killedTargets))
            {
                // The ally instance resolved by Team is looked up without an alive requirement,
                // since it is expected to be among the killed.
                if (killedTargets.Contains(ally))
                {
                    context.speaker = react;
                    return true;
                }
            }
            return false;
        }

        private bool Team(out CharacterInstance react,out CharacterInstance ally)
        {
            // The reacting unit must still be alive to speak, while the ally may already be dead.
            // If either lookup fails, both outputs are nulled.
            if (!_playerParty.TryGetUnitAlive(_reactingCharacter,out react) || !_playerParty.TryGetUnit(_allySheet, out ally))
            {
                react = null;
                ally = null;
                return false;
            }

            return true;
        }
    }
}
