/*
 * A savable dialog condition that fires when enough living party units match a list of sheets, a
 * percent roll succeeds, and it has not already fired for its owner in the current turn window.
 * The owner is always the one configured sheet, and GetOwner exposes it through ICharacterOwner.
 */
using System.Collections.Generic;
using Rentetor.ValleLia.Characters;
using Rentetor.ValleLia.TacticMap;
using Rentetor.ValleLia.TacticMap.Flow;
using Rentetor.Tools;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.Narration
{
    [CreateAssetMenu(fileName = "AfterImageCountDialogCondition", menuName = "MetalSlug/PlayerRun/Narration/Conditions/AfterImageCountDialogCondition")]
    internal class AfterImageCountDialogCondition : SavableDialogCondition, ICharacterOwner
    {
        [SerializeField] private TacticMapFlowManager _flow;
        [SerializeField] private CharacterSheet _leona;
        [SerializeField] private List<CharacterSheet> _afterImage;
        [SerializeField] private CharacterParty _playerParty;
        [SerializeField] private int _requiredAmount = 5;
        [SerializeField] private int _probability = 100;
        [SerializeField] private bool _oncePerTurn;
        
        private int _turn;
        private List<CharacterSheet> _triggeredCharacters;
        /// <summary>
        /// The list is created on first access, so callers never meet a null list.
        /// </summary>
        private List<CharacterSheet> TriggeredCharacters => _triggeredCharacters ?? (_triggeredCharacters = new List<CharacterSheet>());

        private CharacterSheet Owner { get; set; }
        
        protected override bool Compute()
        {
            Owner = _leona;
            
            // The triggered list resets when the turn changes, and on every call when _oncePerTurn
            // is false. In that case only the unit count and the roll limit firing.
            if (_flow.Turns != _turn || !_oncePerTurn)
            {
                TriggeredCharacters.Clear();
                _turn = _flow.Turns;
            }
            
            using (_playerParty.PoolUnitsAliveWithSheets(_afterImage, out var units))
            {
                // The count is checked first, so the roll is made only when enough units are
                // alive. With the default of 5, four matching units never roll.
                if (units.Count >= _requiredAmount
                    && RandomHelper.Roll100(_probability)
                    && !TriggeredCharacters.Contains(Owner))
                {
                    TriggeredCharacters.Add(Owner);
                    return true;
                }
            }
            
            return false;
        }

        public CharacterSheet GetOwner() => Owner;
    }
}
