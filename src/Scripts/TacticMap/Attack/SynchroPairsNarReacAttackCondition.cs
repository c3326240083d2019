/*
 * Matches a synchronized attack in which the main attacker and player-party complementary
 * attackers make up one of the configured character teams. Teams are tried in random order, and
 * the first complete team whose roll passes makes its owner the speaker. At least two distinct
 * participants are required.
 */
using System.Collections.Generic;
using Rentetor.ValleLia.Characters;
using Rentetor.ValleLia.TacticMap.Narration;
using Rentetor.Tools;
using UnityEngine;

namespace Rentetor.ValleLia.TacticMap.Attack
{
    [CreateAssetMenu(fileName = "SynchroPairsNarReacAttackCondition", menuName = "MetalSlug/TacticMap/Narration/SynchroPairsNarReacAttackCondition")]
    public class SynchroPairsNarReacAttackCondition : CharacterNarrationReactionAttackCondition
    {
        /// <summary>
        /// A team is the owner's sheet, the partner sheets that must also take part, and a percent
        /// chance for the reaction.
        /// </summary>
        [System.Serializable]
        private class CharacterTeam
        {
            public CharacterSheet owner;
            public List<CharacterSheet> eligiblePartners;
            public int probability = 100;
        }

        [SerializeField]
        CharacterParty _playerParty;
        [SerializeField]
        List<CharacterTeam> _eligibleTeams;

        public override bool EvaluateAttack(AttackContext attack, CharacterNarrationContext context)
        {
            var attacker = attack.Attacker;
            // Filled and pooled by PoolPlayersWithSheets for each team and released when that
            // inner using block ends.
            List<CharacterInstance> availableCharacters = default;
            using(PoolableList<CharacterInstance>.Pool(out List<CharacterInstance> participants))
            using(PoolableList<CharacterTeam>.Pool(out List<CharacterTeam> eligibleTeams))
            { 
                participants.Add(attacker);
                foreach(var complementaryAttack in attack.ComplementaryAttacks)
                {
                    var participant = complementaryAttack.Attacker;
                    if(IsParticipant(participant))
                        participants.AddNotNullNoDuplicate(participant);
                }

                // One participant alone can never form a team, so teams are not examined.
                if(participants.Count <= 1)
                {
                    return false;
                }

                // The serialized list is copied before shuffling, so the asset's order is never
                // changed and each call tries teams in a new random order.
                eligibleTeams.AddRange(_eligibleTeams);
                eligibleTeams.Shuffle();
                foreach(var team in eligibleTeams)
                {
                    using(PoolableList<CharacterSheet>.Pool(out List<CharacterSheet> partners))
                    {
                        partners.AddRange(team.eligiblePartners);
                        // The owner is appended so that one count covers the whole team; owner A
                        // with partners [B] gives partners [B, A] and needs two matches.
                        partners.Add(team.owner);

                        using(participants.PoolPlayersWithSheets(partners, ref availableCharacters))
                        {
                            // Requires as many matching participants as listed sheets, and the
                            // owner among them; a failed roll moves on to the next shuffled team.
                            if(availableCharacters.Count   == partners.Count
                            && availableCharacters.TryGetUnitBySheet(team.owner, out var speaker)
                            && RandomHelper.Roll100(team.probability))
                            { 
                                context.speaker = speaker;
                                return true;
                            }
                        }
                    }
                }
                return false;
            }
        }

        private bool IsParticipant(CharacterInstance attacker)
        {
            return _playerParty.IsInParty(attacker);
        }

    }
}
