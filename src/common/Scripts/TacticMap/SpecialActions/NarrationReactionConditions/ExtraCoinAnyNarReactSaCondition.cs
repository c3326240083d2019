/*
 * When the configured extra coin ability is used and the percentage roll succeeds, picks a random
 * living player, other than the ability's referenced target, as the speaker.
 */
using Rentetor.ValleLia.Abilities;
using Rentetor.ValleLia.TacticMap.Narration;
using Rentetor.Tools;
using UnityEngine;

namespace Rentetor.ValleLia.TacticMap.SpecialActions
{
    [CreateAssetMenu(fileName = "ExtraCoinAnyNarReactSaCondition", menuName = "ValleLia/TacticMap/Narration/ExtraCoinAnyNarReactSaCondition")]
    public class ExtraCoinAnyNarReactSaCondition : CharacterNarrationReactionSACondition
    {
        [SerializeField] private Ability _extraCoin;
        [SerializeField] private CharacterInstanceReference _extraCoinTargetReference;
        [SerializeField] private int _probability = 100;
        public override bool EvaluateCondition(SAContext action, CharacterNarrationContext context)
        {
            // The ability check runs first, so no random roll is drawn for other abilities.
            if (action.ability != _extraCoin || !RandomHelper.Roll100(_probability))
            {
                return false;
            }

            using (action.tacticMap.PoolPlayersAlive(out var players))
            {
                // The referenced target is removed so it cannot be chosen to react to its own
                // coin.
                players.TryRemove(_extraCoinTargetReference.Object);
                context.speaker = players.Random();
                return true;
            }

        }
    }
}
