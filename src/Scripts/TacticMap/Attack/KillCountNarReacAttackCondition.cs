/*
 * Matches when a player-party attacker's attack, counted recursively, kills at least _killCount
 * distinct characters outside the player party, and makes the attacker the speaker. Prop targets
 * and allied kills are not counted.
 */
using System.Collections.Generic;
using Rentetor.ValleLia.TacticMap.Narration;
using Rentetor.Tools;
using UnityEngine;

namespace Rentetor.ValleLia.TacticMap.Attack
{
    [CreateAssetMenu(fileName = "KillCountNarReacAttackCondition", menuName = "MetalSlug/TacticMap/Narration/KillCountNarReacAttackCondition")]
    public class KillCountNarReacAttackCondition : CharacterNarrationReactionAttackCondition
    {
        [SerializeField]
        CharacterParty _playerParty;
        [SerializeField]
        int _killCount;

        public override bool EvaluateAttack(AttackContext attack, CharacterNarrationContext context)
        {
            var attacker = attack.Attacker;
            if(!_playerParty.IsInParty(attacker))
                return false;
                
            using(attack.PoolTargetsKilledRecursive(out var targets))
            using(PoolableList<CharacterInstance>.Pool(out List<CharacterInstance> kills))
            { 
                foreach(var target in targets)
                {
                    // AddNotNullNoDuplicate keeps each unit once even if reached through several
                    // targets; with _killCount 2, killing three enemies gives Count 3 and passes,
                    // killing one fails.
                    if(CountKill(target, out var unit))
                        kills.AddNotNullNoDuplicate(unit);
                }
                // With _killCount at zero or below, any attack by a party member matches.
                if(kills.Count < _killCount)
                    return false;

                context.speaker = attacker;
                return true;
            }
        }

        private bool Ally(CharacterInstance attacker)
        {
            return _playerParty.IsInParty(attacker);
        }

        private bool CountKill(Target target, out CharacterInstance unit)
        {
            return target.TryGetCharacterTarget(out unit) && !Ally(unit);
        }
    }
}
