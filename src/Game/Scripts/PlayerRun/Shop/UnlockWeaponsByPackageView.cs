/*
 * Shows how many weapons or weapon mod chains of the current weapon system are unlocked, out of
 * how many can be unlocked. _mods chooses the mode at counting time. In mod mode the chains come
 * from _weaponModDistribution; otherwise the weapons come from the macro data's package list,
 * filtered to this system. _includeStarter can take starter weapons out of both numbers. Changes
 * to the macro data or to the mode flag both rerun SetUp for the current system.
 */
using System.Collections.Generic;
using Rentetor.Tools;
using Rentetor.Tools.ValueTarget;
using Rentetor.ValleLia.Weapons;
using Rentetor.ValleLia.Weapons.UI;
using UnityEngine;
using System;

namespace Rentetor.ValleLia.PlayerRun
{
    [AddComponentMenu("MetalSlug/Macro/Armory/UnlockWeaponsByPackageView")]
    class UnlockWeaponsByPackageView : WeaponSystemUiElement
    {
        [Header("Data")]
        [SerializeField] MacroData _macro;
        [SerializeField] BoolTargetGetter _mods;
        [SerializeField] FillWeaponModChains _weaponModDistribution;
        [SerializeField] Values.BoolValueRef _includeStarter;
        [SerializeField] Values.BoolValueRef _onlyUnlockedCharacters;

        [Header("View")]
        [SerializeField] IntTarget _unlocked;
        [SerializeField] IntTarget _unlockable;

        System.Action _onMacroChangeCallback;
        System.Action<bool> _onModeChangedCallback;

        /// <summary>
        /// Both callbacks are built once on first access and reused, so register and unregister
        /// hand over the same delegates.
        /// </summary>
        System.Action OnMacroChangeCallback { get => _onMacroChangeCallback = _onMacroChangeCallback ?? (() => { OnMacroChange(); }); }
        System.Action<bool> OnModeChangedCallback { get => _onModeChangedCallback = _onModeChangedCallback ?? ((bool toggle) => { OnModeChanged(toggle); }); }


        protected override void SetUp(WeaponSystem system)
        {
            // With no system both counts show 0.
            if (system.IsNull())
            {
                _unlocked.SetValue(0);
                _unlockable.SetValue(0);
                return;
            }

            Count(system, out var total, out var starter, out var unlocked);
            // Example: total 12, starter 3, unlocked 7 gives max 9 and current 4 with
            // _includeStarter off, and 12 and 7 with it on.
            int max = _includeStarter ? total : total - starter;
            int current = _includeStarter ? unlocked : unlocked - starter;

            SetValues(system, max, current);
        }

        protected override void AdditionnalRegister(bool toggle)
        {
            base.AdditionnalRegister(toggle);
            _macro.RegisterUpdateCallback(OnMacroChangeCallback, toggle);
            // Listening to the mode flag makes a switch between weapons and mods trigger a recount
            // right away.
            _mods.SafeRegister(this, OnModeChangedCallback, toggle);
        }

        void SetValues(WeaponSystem system, int total, int current)
        {
            _unlocked.SafeSetValue(current);
            _unlockable.SafeSetValue(total);
        }
        
        void Count(WeaponSystem system, out int total, out int starter, out int unlocked)
        {
            // The mode is read again at every count, so the numbers follow the latest flag value.
            bool mods = _mods.SafeGetValue();

            if (mods)
            {
                CountMods(system, out total, out starter, out unlocked);
            }
            else
            {
                CountChassis(system, out total, out starter, out unlocked);
            }
        }

        void OnMacroChange()
        {
            SetInstance(Current);
        }

        void OnModeChanged(bool mod)
        {
            // The new flag value is not used here, because Count rereads it from _mods.
            OnMacroChange();
        }

        private void CountChassis(WeaponSystem system, out int total, out int starter, out int unlocked)
        {
            using (PoolableList<WeaponSheet>.Pool(out List<WeaponSheet> weapons))
            {
                FillWeaponsFromSystem(system, weapons);
                total = weapons.Count;
                starter = CountStarter(weapons);
                unlocked = CountUnlocked(weapons);
            }
        }

        void FillWeaponsFromSystem(WeaponSystem system, List<WeaponSheet> weapons)
        {
            _macro.FillCanUseWeaponByPackage(system, weapons, _onlyUnlockedCharacters, false);

            // The backward loop keeps indices valid while it removes weapons that belong to
            // another system.
            for (int i = weapons.Count - 1; i >= 0; i--)
            {
                var weapon = weapons[i];
                if (weapon.System != system)
                    weapons.RemoveAt(i);
            }
        }

        int CountStarter(List<WeaponSheet> weapons)
        {
            int count = 0;
            foreach (var w in weapons)
            {
                if (_macro.GetIsStarterWeaponByPackage(w, _onlyUnlockedCharacters))
                    count++;
            }
            return count;
        }

        int CountUnlocked(List<WeaponSheet> weapons)
        {
            int count = 0;
            foreach (var w in weapons)
            {
                if (_macro.GetIsUnlockedWeaponByPackage(w, _onlyUnlockedCharacters))
                    count++;
            }
            return count;
        }

        void CountMods(WeaponSystem system, out int total, out int starter, out int unlocked)
        {
            // Inside the using block total is replaced by the chain count. starter stays 0, so in
            // mod mode _includeStarter does not change the shown numbers.
            total = 1;
            starter = 0;
            unlocked = 0;

            // The pooled chain list is only used inside this using block, so all counting happens
            // there.
            using(_weaponModDistribution.PoolChains(system, out var chains))
            {
                total = chains.Count;
                foreach (var chain in chains)
                {
                    // Each chain with its Unlocked flag set adds one; for example, 5 chains with 2
                    // unlocked show 2 of 5.
                    if (chain.Unlocked)
                        unlocked++;
                }
            }
        }
    }
}
