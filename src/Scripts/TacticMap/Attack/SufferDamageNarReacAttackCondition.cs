/*
 * Matches when at least one player-party unit hit by the attack is still alive and took damage at
 * or above _damageThreshold. One such unit is chosen at random as the speaker.
 */
using System.Collections.Generic;
using Rentetor.ValleLia.TacticMap.Narration;
using Rentetor.Tools;
using UnityEngine;

namespace Rentetor.ValleLia.TacticMap.Attack
{
    [CreateAssetMenu(fileName = "SufferDamageNarReacAttackCondition", menuName = "MetalSlug/TacticMap/Narration/SufferDamageNarReacAttackCondition")]
    public class SufferDamageNarReacAttackCondition : CharacterNarrationReactionAttackCondition
    {
        [SerializeField]
        CharacterParty _playerParty;
        [SerializeField]
        int _damageThreshold;

        public override bool EvaluateAttack(AttackContext attack, CharacterNarrationContext context)
        {
            List<CharacterInstance> admissibleUnits = new List<CharacterInstance>();
            using(attack.PoolPlayersHitRecursive(_playerParty, out var targetedPlayers))
            {
                foreach(var player in targetedPlayers)
                {
                    // Damage is totalled recursively across the attack, and the Alive check keeps
                    // a unit the attack just killed from being picked.
                    if(attack.GetDamageDoneOnRecursive(player) >= _damageThreshold && player.Alive)
                    {
                        admissibleUnits.Add(player);
                    }
                }
            }

            // A fresh list is used here rather than a pooled one, so it stays valid after the
            // using block has returned the hit-player pool.
            if(!admissibleUnits.IsNullOrEmpty())
            {
                context.speaker = admissibleUnits.Random();
                return true;
            }
            
            return false;
        }

    }
}
