/*
 * Lets the Eri unit react when a different unit interacts with a node that holds a trampoline. It
 * fires only if Eri is in the player party, the roll on _probability succeeds, and Eri has not
 * already reacted in the tracked turn. The turn number and the triggered list are stored on the
 * asset and persist between calls.
 */
using System.Collections.Generic;
using Rentetor.ValleLia.Characters;
using Rentetor.ValleLia.TacticMap.Narration;
using Rentetor.ValleLia.TacticMap.Props;
using Rentetor.Tools;
using UnityEngine;

namespace Rentetor.ValleLia.TacticMap.Flow
{
    [CreateAssetMenu(fileName = "EriTrampolineNarReacFlowCondition", menuName = "MetalSlug/TacticMap/Narration/EriTrampolineNarReacFlowCondition")]
    public class EriTrampolineNarReacFlowCondition : CharacterNarrationReactionFlowCondition
    {
        [SerializeField] private TacticMapFlowManager _flow;
        [SerializeField] private CharacterSheet _eri;
        [SerializeField] private InteractibleContextReference _interactionContextReference;
        [SerializeField] private CharacterParty _playerParty;
        [SerializeField] private bool _oncePerTurn;
        [SerializeField] private int _probability = 100;
        
        private CharacterSheet Owner { get; set; }
        
        private int _turn;
        private List<CharacterSheet> _triggeredCharacters;
        private List<CharacterSheet> TriggeredCharacters => _triggeredCharacters ??= new List<CharacterSheet>();
        
        public override bool EvaluateCondition(CharacterNarrationContext context)
        {
            if (!_playerParty.TryGetUnit(_eri, out CharacterInstance unit))
                return false;

            Owner = _eri;

            // The list resets on a new turn, or on every call when _oncePerTurn is off, so the
            // once-per-turn limit applies only when that flag is set.
            if (_flow.Turns != _turn || !_oncePerTurn)
            {
                TriggeredCharacters.Clear();
                _turn = _flow.Turns;
            }

            InteractibleContext interactionContext = _interactionContextReference.Object;

            if (interactionContext.TacticMap.TryFindPropModule(interactionContext.SelectedNode, out Trampoline _)
                && interactionContext.User != unit && _probability.Roll100() && !TriggeredCharacters.Contains(_eri))
            {
                TriggeredCharacters.Add(_eri);
                // The speaker is Eri's own unit, not the unit that used the trampoline.
                context.speaker = unit;
                return true;
            }

            return false;
        }
    }
}
