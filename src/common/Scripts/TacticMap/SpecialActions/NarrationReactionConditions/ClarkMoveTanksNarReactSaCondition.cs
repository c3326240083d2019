/*
 * Lets the unit on the _clark sheet comment when one of the eligible abilities targets a character
 * whose sheet is in the tanks list, at most once per flow turn. The turn number and the triggered
 * flag are stored on the asset itself, so they persist across calls. They are reset only when
 * _flow.Turns differs from the turn last recorded. Clark only needs to be in the party; he does
 * not need to be the unit using the ability.
 */
using System.Collections.Generic;
using Rentetor.ValleLia.Abilities;
using Rentetor.ValleLia.Characters;
using Rentetor.ValleLia.TacticMap.Flow;
using Rentetor.ValleLia.TacticMap.Narration;
using Rentetor.Tools;
using UnityEngine;

namespace Rentetor.ValleLia.TacticMap.SpecialActions
{
    [CreateAssetMenu(fileName = "ClarkMoveTanksNarReactSaCondition", menuName = "ValleLia/TacticMap/Narration/ClarkMoveTanksNarReactSaCondition")]
    public class ClarkMoveTanksNarReactSaCondition : CharacterNarrationReactionSACondition
    {
        [SerializeField] private TacticMapFlowManager _flow;
        [SerializeField] private List<Ability> _eligibleAbilities;
        [SerializeField] private List<CharacterSheet> _tanks;
        [SerializeField] private CharacterSheet _clark;
        [SerializeField] private CharacterParty _playerParty;
        [SerializeField] private int _probability = 100;
        private int Turn { get; set; }
        private bool TriggeredThisTurn { get; set; }

        public override bool EvaluateCondition(SAContext action, CharacterNarrationContext context)
        {
            if (!_playerParty.TryGetUnit(_clark, out CharacterInstance speaker) || !_eligibleAbilities.Contains(action.ability))
            {
                return false;
            }

            // Turn starts at 0, so the flag is first reset as soon as the flow reports a turn
            // other than 0.
            if (_flow.Turns != Turn)
            {
                Turn = _flow.Turns;
                TriggeredThisTurn = false;
            }
            
            // The chance roll comes last, so a random draw is spent only when every other
            // requirement holds and nothing has fired yet this turn.
            if (action.TryGetCharacterTarget(out var target) && _tanks.Contains(target.Sheet) && !TriggeredThisTurn && RandomHelper.Roll100(_probability))
            {
                TriggeredThisTurn = true;
                context.speaker = speaker;
                return true;
            }

            return false;
        }
    }
}
