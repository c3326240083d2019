/*
 * Sets one bool target that tells whether any weapon of the current weapon system counts as
 * unlocked through packages in the macro data. SetUp collects the system's usable weapons from
 * _macro into a pooled list and drops those that belong to other systems. It then counts the
 * starter and unlocked weapons and can subtract the starter weapons before testing the unlocked
 * count. Macro data changes rerun this whole path for the current system through SetInstance.
 */
using System.Collections.Generic;
using Rentetor.Tools;
using Rentetor.Tools.ValueTarget;
using Rentetor.ValleLia.Weapons;
using Rentetor.ValleLia.Weapons.UI;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun
{
    [AddComponentMenu("MetalSlug/Macro/Armory/AnyUnlockedWeaponsByPackageView")]
    class AnyUnlockedWeaponsByPackageView : WeaponSystemUiElement
    {
        [Header("Data")]
        [SerializeField] MacroData _macro;
        [SerializeField] Values.BoolValueRef _includeStarter;
        [SerializeField] Values.BoolValueRef _onlyUnlockedCharacters;

        [Header("View")]
        [SerializeField] BoolTarget _anyUnlocked;

        System.Action _onMacroChangeCallback;

        /// <summary>
        /// Cached on first access, so the same delegate is reused for every register and unregister
        /// call.
        /// </summary>
        System.Action OnMacroChangeCallback { get => _onMacroChangeCallback = _onMacroChangeCallback ?? (() => { OnMacroChange(); }); }

        protected override void SetUp(WeaponSystem system)
        {
            // With no system nothing can count as unlocked, so the target is cleared to false.
            if(system.IsNull())
            {
                _anyUnlocked.SafeSetValue(false);
                return;
            }

            Count(system, out var total, out var starter, out var unlocked);
            // With _includeStarter off, starter weapons are taken out of both counts: total 10,
            // starter 2, unlocked 2 gives max 8 and current 0, so the target shows false.
            int max = _includeStarter ? total : total - starter;
            int current = _includeStarter ? unlocked : unlocked - starter;

            SetValues(system, max, current);
        }

        protected override void AdditionnalRegister(bool toggle)
        {
            base.AdditionnalRegister(toggle);
            _macro.RegisterUpdateCallback(OnMacroChangeCallback, toggle);
        }

        void SetValues(WeaponSystem system, int total, int current)
        {
            // Only current is read, and any positive count turns the target on.
            _anyUnlocked.SafeSetValue(current > 0);
        }

        void Count(WeaponSystem system, out int total, out int starter, out int unlocked)
        {
            CountChassis(system, out total, out starter, out unlocked);
        }

        void OnMacroChange()
        {
            SetInstance(Current);
        }

        private void CountChassis(WeaponSystem system, out int total, out int starter, out int unlocked)
        {
            // The pooled list is returned when the using block ends, so every count is taken
            // inside it.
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
            _macro.FillCanUseWeaponByPackage(system, weapons, _onlyUnlockedCharacters, true);

            // The loop walks backward so that RemoveAt does not shift entries that have not been
            // visited yet.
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
                // Both counters test each weapon against the same _onlyUnlockedCharacters flag
                // that was used to fill the list.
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
    }
}
