/*
 * Sets starter and unlocked flags for the current weapon from _macro, keyed by the sheet's unique
 * id. On each _macro update it calls SetInstance with Current to refresh both flags.
 */
using System;
using Rentetor.ValleLia.Weapons;
using Rentetor.ValleLia.Weapons.UI;
using Rentetor.Tools.ValueTarget;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.UI
{
    internal class IsWeaponUnlocked : WeaponSheetUiElement
    {
        [SerializeField]
        private MacroData _macro;
        [SerializeField]
        private BoolTarget _isStarter;
        [SerializeField]
        private BoolTarget _isUnlocked;
        
        private Action _onMacroChangeCallback;
        private Action OnMacroChangeCallback => _onMacroChangeCallback ??= () => OnMacroChange();
        
        protected override void SetUp(WeaponSheet sheet)
        {
            if(sheet.IsNull()) {
                // No sheet clears both flags.
                _isStarter.SafeSetValue(false);
                _isUnlocked.SafeSetValue(false);
                return;
            }
            
            // The two flags are read separately, so a weapon can be a starter weapon and unlocked,
            // or either one alone.
            _isStarter.SafeSetValue(_macro.GetIsStarterWeapon(sheet.UniqueId));
            _isUnlocked.SafeSetValue(_macro.GetIsUnlockedWeapon(sheet.UniqueId));
        }

        protected override void AdditionnalRegister(bool toggle)
        {
            // Subscribes to or unsubscribes from _macro updates according to toggle.
            _macro.RegisterUpdateCallback(OnMacroChangeCallback, toggle);
        }

        private void OnMacroChange() {
            SetInstance(Current);
        }
    }
}
