/*
 * Lets the unit on the _marco sheet comment when an eligible ability is aimed at a node that holds
 * a vehicle, at most once per flow turn. As in the tank condition, the turn number and triggered
 * flag live on the asset. They are reset whenever _flow.Turns changes, so a second eligible use in
 * the same turn stays silent even when the roll would succeed.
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
    [CreateAssetMenu(fileName = "MarcoSummonAliceNarReactSaCondition", menuName = "ValleLia/TacticMap/Narration/MarcoSummonAliceNarReactSaCondition")]
    public class MarcoSummonAliceNarReactSaCondition : CharacterNarrationReactionSACondition
    {
        [SerializeField] private TacticMapFlowManager _flow;
        [SerializeField] private List<Ability> _eligibleAbilities;
        [SerializeField] private CharacterSheet _marco;
        [SerializeField] private CharacterParty _playerParty;
        [SerializeField] private int _probability = 100;
        private int Turn { get; set; }
        private bool TriggeredThisTurn { get; set; }

        public override bool EvaluateCondition(SAContext action, CharacterNarrationContext context)
        {
            if (!_playerParty.TryGetUnit(_marco, out CharacterInstance speaker) || !_eligibleAbilities.Contains(action.ability))
            {
                return false;
            }

            if (_flow.Turns != Turn)
            {
                Turn = _flow.Turns;
                TriggeredThisTurn = false;
            }
            
            // The vehicle lookup uses the action's target node rather than a character target. The
            // chance roll is drawn only when nothing has fired yet this turn.
            if (_flow.TacticMap.TryFindVehicleOnNode(action.targetNode, out _) && !TriggeredThisTurn && RandomHelper.Roll100(_probability))
            {
                TriggeredThisTurn = true;
                context.speaker = speaker;
                return true;
            }

            return false;
        }
    }
}
