/*
 * Advances the state machine when the player picks a weapon that can still be unlocked. The shared
 * weapon sheet reference is cleared on activation, and each change to it is checked against the
 * macro data before the next state is requested.
 */
using Rentetor.ValleLia.Weapons;
using System;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun
{
    internal class ArmoryBuyWeaponController : Tools.FSM.StateController
    {
        [SerializeField] private MacroData _macro;
        [SerializeField] private WeaponSheetReference _weaponSheet;
        private Action _onWeaponSelectCallback;
        /// <summary>
        /// Cached so that registering and unregistering pass the same delegate instance, which lets
        /// the removal match the earlier addition.
        /// </summary>
        private Action OnWeaponSelectCallback => _onWeaponSelectCallback ??= () => OnWeaponSelect();

        protected override void AdditionalRegister(bool toggle)
        {
            base.AdditionalRegister(toggle);

            _weaponSheet.Listen(this, OnWeaponSelectCallback, toggle);
        }

        protected override void Activate()
        {
            _weaponSheet.SafeSetObject(null);
        }

        protected override void Deactivate()
        {
        }

        protected override void CleanUp()
        {
        }

        private void OnWeaponSelect()
        {
            WeaponSheet weaponSheet = _weaponSheet.SafeGetObject();


            if (weaponSheet.IsNull() || _macro.CanBeUnlockedWeapon(weaponSheet.UniqueId) == false)
                return;

            TryRequestNextState();
        }
    }
}
