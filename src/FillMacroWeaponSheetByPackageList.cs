/*
 * Lists the weapon sheets of a system that can be used by package, filtered by two flags. _macro
 * fills a pooled list, which is then synchronized into _list. The list is rebuilt with Current
 * whenever _onlyUnlockedCharacter changes or _macro reports an update.
 */
using System;
using Rentetor.ValleLia.Weapons;
using Rentetor.ValleLia.Weapons.UI;
using Rentetor.Tools;
using Rentetor.Tools.GUI;
using UnityEngine;
using Values;

namespace Rentetor.ValleLia.PlayerRun.UI
{
    internal class FillMacroWeaponSheetByPackageList : WeaponSystemUiElement
    {
        [SerializeField]
        private MacroData _macro;
        [SerializeField]
        private WeaponSheetList _list;

        [SerializeField]
        private BoolValueRef _onlyUnlockedCharacter;
        /// <summary>
        /// This flag is not listened to, so a change to it only shows at the next SetUp.
        /// </summary>
        [SerializeField]
        private BoolValueRef _onlyUnlockedPackages = new BoolValueRef(false);

        private Action _onChangeCallback;
        private Action OnChangeCallback => _onChangeCallback ??= OnChange;
        
        /// <summary>
        /// Listening state for ListenValueRef, which receives this field by reference on every
        /// register and unregister.
        /// </summary>
        private BoolValue _registered;

        protected override void AdditionnalRegister(bool register)
        {
            base.AdditionnalRegister(register);
            _onlyUnlockedCharacter.ListenValueRef(this, OnChangeCallback, ref _registered, register);
            _macro.RegisterUpdateCallback(OnChangeCallback, register);
        }

        protected override void SetUp(WeaponSystem system)
        {
            if(system.IsNull()) {
                // No system empties the list.
                _list.Clear();
                return;
            }

            using(PoolableList<WeaponSheet>.Pool(out var sheets)) {
                // Both flags are read at call time, so the list reflects their values as of this
                // SetUp.
                _macro.FillCanUseWeaponByPackage(system, sheets, _onlyUnlockedCharacter.Value, _onlyUnlockedPackages.Value);
                _list.SafeSynchronize(sheets);
            }
        }

        private void OnChange() {
            SetUp(Current);
        }
    }
}
