/*
 * Shows whether the current ability is unlocked for the character shown by _character, and whether
 * unlocking it has a cost or condition. SetUp reads the unlock state from _macro and the price
 * from _abilityUnlockTable. It writes the results to bool targets and to an optional price view.
 * Updates from the character sheet or the macro data rerun SetUp on the current ability.
 */
using Rentetor.Tools.ValueTarget;
using Rentetor.ValleLia.Abilities;
using Rentetor.ValleLia.Characters.UI;
using Rentetor.ValleLia.PlayerRun.UI;
using Rentetor.Tools.Tables;
using UnityEngine;
using Rentetor.ValleLia.Characters;

namespace Rentetor.ValleLia.PlayerRun
{
    class AbilityLockView : AbilityUiElement
    {
        [SerializeField] MacroData _macro;
        [SerializeField] CharacterSheetUI _character;
        [SerializeField] AbilityUnlockConditionsTable _abilityUnlockTable;
        [SerializeField] BoolTarget _hasLockCondition;
        [SerializeField] CharacterPriceView _priceView;
        [SerializeField] BoolTarget _isUnlocked;
        [SerializeField] BoolTarget _isLocked;


        System.Action _onChangeCallback;
        /// <summary>
        /// Built once on first access and then reused, so register and unregister hand over the
        /// same delegate and no new one is allocated per call.
        /// </summary>
        System.Action OnChangeCallback => _onChangeCallback ?? (_onChangeCallback = OnChange);

        // true = start listening, false = stop listening
        protected override void AdditionnalRegister(bool register)
        {
            base.AdditionnalRegister(register);
            _character.Safe()?.RegisterUpdateCallback(OnChangeCallback, register); // the safe lets you know that the object might be null
            _macro.Safe()?.RegisterUpdateCallback(OnChangeCallback, register);
        }

        protected override void SetUp(AbilityContext instance)
        {
            var ability = instance?.ability.Safe();
            string abilityId = ability?.UniqueId;
            string characterId = _character.Safe()?.GetInstance().Safe()?.UniqueId;
            var unlocked = _macro.GetIsUnlockedCharacterAbility(characterId, abilityId);
            // The locked and unlocked targets always receive opposite values.
            _isUnlocked.SafeSetValue(unlocked);
            _isLocked.SafeSetValue(!unlocked);

            CharacterMacroPrice price;

            // Short-circuits: a missing table entry counts as no condition, and so does a price
            // that is found but free.
            bool hasPriceOrCondition = _abilityUnlockTable.TryGetValue(ability, out price)
                                       && !price.IsFree();
            _hasLockCondition.SafeSetValue(hasPriceOrCondition);

            // The price view is optional; when present it gets price even after a failed lookup,
            // holding whatever TryGetValue left in it.
            if (_priceView.IsNull())
                return;

            _priceView.Price = price;
        }


        void OnChange()
        {
            SetUp(Current);
        }
    }
}
