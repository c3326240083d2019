/*
 * Shows whether the current character is unlocked in _macro. Each _macro update re-runs SetUp with
 * Current, so the flag follows unlocks made while the view is open.
 */
using Rentetor.ValleLia.Characters;
using Rentetor.ValleLia.Characters.UI;
using Rentetor.Tools.ValueTarget;
using UnityEngine;
using System;

namespace Rentetor.ValleLia.PlayerRun.UI
{
    internal class CharacterIsAvailable : CharacterSheetUiElement
    {
        [SerializeField]
        private MacroData _macro;
        [SerializeField]
        private BoolTarget _target;
        
        private Action _onMacroChangeCallback;

        private Action OnMacroChangeCallback => _onMacroChangeCallback ??= () => OnMacroChange();

        protected override void SetUp(CharacterSheet instance)
        {
            if(instance.IsNull()) {
                // No character reads as not available.
                _target.SafeSetValue(false);
                return;
            }

            _target.SafeSetValue(_macro.GetIsUnlockedCharacter(instance.UniqueId));
        }

        protected override void AdditionnalRegister(bool toggle)
        {
            base.AdditionnalRegister(toggle);

            // The update subscription is added alongside the base registration and removed with
            // it.
            _macro.RegisterUpdateCallback(OnMacroChangeCallback, toggle);
        }

        private void OnMacroChange()
        {
            SetUp(Current);
        }
    }
}
