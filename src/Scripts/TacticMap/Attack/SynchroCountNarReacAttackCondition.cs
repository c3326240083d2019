/*
 * Matches a synchronized attack when the main attacker plus distinct player-party units leading
 * complementary attacks reach _synchroCount. It does not set a speaker; it passes the participant
 * list to the context's candidate synchronization.
 */
using System.Collections.Generic;
using Rentetor.ValleLia.TacticMap.Narration;
using Rentetor.Tools;
using UnityEngine;

namespace Rentetor.ValleLia.TacticMap.Attack
{
    [CreateAssetMenu(fileName = "SynchroCountNarReacAttackCondition", menuName = "MetalSlug/TacticMap/Narration/SynchroCountNarReacAttackCondition")]
    public class SynchroCountNarReacAttackCondition : CharacterNarrationReactionAttackCondition
    {
        [SerializeField]
        CharacterParty _playerParty;
        [SerializeField]
        int _synchroCount;

        public override bool EvaluateAttack(AttackContext attack, CharacterNarrationContext context)
        {
            var attacker = attack.Attacker;
            using(PoolableList<CharacterInstance>.Pool(out List<CharacterInstance> participants))
            {
                // The main attacker is counted without a party check; complementary attackers must
                // be in the player party and are counted once each.
                participants.Add(attacker);
                
                foreach(var complementaryAttack in attack.ComplementaryAttacks)
                {
                    var participant = complementaryAttack.Attacker;
                    if(IsParticipant(participant))
                        participants.AddNotNullNoDuplicate(participant);
                }
                
                // With _synchroCount 3, an attacker joined by two distinct party members gives
                // Count 3 and passes, while one repeated partner gives 2 and fails.
                if(participants.Count < _synchroCount)
                    return false;
                context.Candidates.Synchronize(participants);

                return true;
            }
        }

        private bool IsParticipant(CharacterInstance attacker)
        {
            return _playerParty.IsInParty(attacker);
        }
    }
}
