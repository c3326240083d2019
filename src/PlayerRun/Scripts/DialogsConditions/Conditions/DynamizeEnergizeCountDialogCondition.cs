/*
 * Becomes true when the unit for the _nadia sheet in the player party has used the counted
 * abilities at least _requiredAmount times this turn. It also needs a Roll100 with _probability to
 * pass and the owner not to have triggered already. A per-turn list of triggered owners stops
 * repeats within one turn unless _oncePerTurn is off. The owner is exposed through
 * ICharacterOwner.
 */
using Rentetor.ValleLia.Abilities;
using Rentetor.ValleLia.Characters;
using Rentetor.ValleLia.TacticMap;
using Rentetor.ValleLia.TacticMap.Characters;
using Rentetor.ValleLia.TacticMap.Flow;
using Rentetor.Tools;
using System.Collections.Generic;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.Narration
{
    [CreateAssetMenu(fileName = "DynamizeEnergizeCountDialogCondition", menuName = "MetalSlug/PlayerRun/Narration/Conditions/DynamizeEnergizeCountDialogCondition")]
    internal class DynamizeEnergizeCountDialogCondition : SavableDialogCondition, ICharacterOwner
    {
        [SerializeField]
        private List<Ability> _abilitiesToCount = null;
        [SerializeField]
        private int _requiredAmount = 5;
        [SerializeField]
        private int _probability = 100;
        [SerializeField]
        private bool _oncePerTurn = true;

        [SerializeField]
        private AbilityUsesCount _abilityUsesCount = null;
        [SerializeField]
        private TacticMapFlowManager _flow = null;
        [SerializeField]
        private CharacterSheet _nadia = null;
        [SerializeField]
        private CharacterParty _playerParty = null;
        
        /// <summary>
        /// Last turn number seen. It is runtime state only, so the triggered list resets whenever
        /// _flow.Turns differs from it.
        /// </summary>
        private int turn = 0;
        private List<CharacterSheet> _triggeredCharacters;
        /// <summary>
        /// Created lazily so the list exists on first access without serialization.
        /// </summary>
        private List<CharacterSheet> TriggeredCharacters => _triggeredCharacters ??= new List<CharacterSheet>();
        private CharacterSheet Owner { get; set; }


        protected override bool Compute()
        {
            // If the _nadia sheet has no unit in the party, the result is false and Owner is left
            // as it was.
            if (!_playerParty.TryGetUnit(_nadia, out var unit))
                return false;

            Owner = _nadia;

            // On a new turn, the owners that triggered last turn may trigger again.
            if (_flow.Turns != turn)
            {
                turn = _flow.Turns;
                TriggeredCharacters.Clear();
            }

            // Clearing on every call means the Contains check below never blocks when
            // once-per-turn is off.
            if (!_oncePerTurn)
                TriggeredCharacters.Clear();
        
            int abilityCount = 0;

            // Sums the uses this turn across all listed abilities. For example, 3 uses of one and
            // 2 of another give 5, which meets the default requirement of 5.
            foreach (var ability in _abilitiesToCount)
                abilityCount += _abilityUsesCount.UsesThisTurn(unit, ability);

            // The && order means the random roll is drawn only once the count is reached, and it
            // is drawn before the triggered-owner check.
            if (abilityCount >= _requiredAmount && RandomHelper.Roll100(_probability) && !TriggeredCharacters.Contains(Owner))
            {
                TriggeredCharacters.Add(Owner);
                return true;
            }

            return false;
        }

        public CharacterSheet GetOwner()
        {
            return Owner;
        }
    }
}
