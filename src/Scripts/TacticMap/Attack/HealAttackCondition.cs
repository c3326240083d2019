/*
 * Matches when a current player unit appears in the heal manager's narration heal list and passes
 * a percentage roll, making that unit the speaker. A per-turn record of units that already reacted
 * limits each unit to one reaction per turn when _oncePerTurn is set. The list it reads is cleared
 * by the reaction post-processor after every attack evaluation.
 */
using System.Collections.Generic;
using Rentetor.ValleLia.TacticMap.Heal;
using Rentetor.ValleLia.TacticMap.Narration;
using Rentetor.Tools;
using UnityEngine;

namespace Rentetor.ValleLia.TacticMap.Attack
{
    [CreateAssetMenu(fileName = "HealAttackCondition", menuName = "MetalSlug/TacticMap/Narration/HealAttackCondition")]
    public class HealAttackCondition : CharacterNarrationReactionAttackCondition
    {
        /// <summary>
        /// Percent chance passed to Roll100; 100 is the default.
        /// </summary>
        [SerializeField]
        private int _probability = 100;
        [SerializeField]
        private bool _oncePerTurn = true;
        [SerializeField]
        private Flow.TacticMapFlowManager _flow;
        [SerializeField]
        private CharacterParty _playerParty;
        [SerializeField]
        private HealManager _healManager;

        /// <summary>
        /// Turn number that TriggeredInstances belongs to.
        /// </summary>
        private int _turn;
        private List<CharacterInstance> _triggeredInstances;

        private List<CharacterInstance> TriggeredInstances => _triggeredInstances ??= new List<CharacterInstance>();

        public override bool EvaluateAttack(AttackContext attack, CharacterNarrationContext context)
        {
            // With _oncePerTurn off the record is cleared on every call, so a unit may react again
            // on each attack; with it on, clearing happens only when the turn number changes.
            if(!_oncePerTurn || _flow.Turns != _turn)
            {
                _turn = _flow.Turns;
                TriggeredInstances.Clear();
            }
            using(_playerParty.PoolActualPlayerUnits(out var players))
            using(PoolableList<CharacterInstance>.Pool(out List<CharacterInstance> healedUnits))
            {
                _healManager.NarReactFillHealedCharacters(healedUnits);
                foreach(var player in players)
                {
                    if(healedUnits.Contains(player))
                    {
                        // Players are tried in party order and the first eligible unit that passes
                        // its roll wins; a failed roll moves on to the next healed player.
                        if(TriggeredInstances.Contains(player) == false && RandomHelper.Roll100(_probability))
                        {
                            TriggeredInstances.Add(player);
                            // Use the speaking player instance
                            context.speaker = player;
                            return true;
                        }
                    }
                }
            }

            return false;
        }
    }
}
