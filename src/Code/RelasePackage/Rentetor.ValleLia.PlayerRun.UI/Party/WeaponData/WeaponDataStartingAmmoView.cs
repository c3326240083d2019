/*
 * Writes the starting-ammo text for a weapon slot under the starting kit chosen by an int target.
 * The owner's abilities for that kit are gathered. Their general and weapon-system-specific
 * modifiers go into a pooled modifier set, and the weapon then adds its own modifiers. Magazine
 * size, max ammo and ammo per attack are read through that set. The text is cleared when the
 * context has no sheet or owner, or when the kit index is negative, and it refreshes whenever the
 * kit index changes.
 */
using Rentetor.ValleLia.Abilities;
using Rentetor.ValleLia.Characteristics;
using Rentetor.ValleLia.Characters;
using Rentetor.ValleLia.TacticMap.Weapons;
using Rentetor.Tools;
using Rentetor.Tools.ValueTarget;
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.UI
{
    internal class WeaponDataStartingAmmoView : WeaponDataUiElement
    {
        [SerializeField] private string _format = "{0}/{1}";
        [SerializeField] private string _formatNoMax = "{0}";
        [SerializeField] private string _infiniteAmmo = "∞";
        [SerializeField] private CharacterStartingConfigurationsTable _table = default;
        [SerializeField] private AbilityModifiersTable _abilityModifiersTable = default;
        [SerializeField] private AbilityWeaponModifiersTable _weaponModifiersTable = default;
        [SerializeField] private IntTargetGetter _kitIndex = default;
        [SerializeField] private TextMeshProUGUI _text = default;
        [SerializeField] private Characteristic _ammoPerAttack = default;
        [SerializeField] private Characteristic _maxAmmo = default;
        [SerializeField] private Characteristic _magazinSize = default;

        private Action<int> _onKitIndexChangeCallback = null;
        /// <summary>
        /// Cached wrapper that ignores the new index value and re-runs SetUp for the current
        /// context; the same instance is used to register and unregister.
        /// </summary>
        private Action<int> OnKitIndexChangeCallback => _onKitIndexChangeCallback ?? (_onKitIndexChangeCallback = _ => { OnKitIndexChange(); });

        protected override void AdditionnalRegister(bool toggle)
        {
            base.AdditionnalRegister(toggle);
            _kitIndex.SafeRegister(this, OnKitIndexChangeCallback, toggle);
        }

        protected override void SetUp(WeaponDataContext context)
        {
            var owner = context?.owner;
            // An unset kit target reads as 0, the first kit.
            var kitIndex = _kitIndex.SafeGetValue(0);
            if (context?.sheet == null || owner.IsNull() || kitIndex < 0)
            {
                _text.text = null;
                return;
            }
            using (var mod = Modifiers.Pool())
            using (var Abilities = Rentetor.Tools.PoolableList<Ability>.Pool())
            {
                var list = Abilities.List;
                // Only abilities from the selected starting kit contribute modifiers.
                _table.FillAbilities(owner, list, kitIndex);
                SetAbilitiesModifiers(context.sheet, mod, list);
                context.sheet.SetupModifiers(mod, true);
                var mazaginSize = context.sheet.GetValue(_magazinSize, mod);
                var max = context.sheet.GetValue(_maxAmmo, mod);
                var perAttack = context.sheet.GetValue(_ammoPerAttack, mod);
                var ammo = max;
                // Zero ammo per attack is shown as the infinite symbol instead of numbers.
                if (perAttack == 0)
                {
                    _text.text = _infiniteAmmo;
                    return;
                }
                else if (max <= 0)
                {
                    _text.text = string.Format(_formatNoMax, ammo, max);
                    return;
                }
                ammo = Mathf.Min(ammo, max);
                // Example: a max of 12 gives ammo 12 and, with the default format, the text
                // "12/12".
                string text = string.Format(_format, ammo, max);
                _text.text = text;
            }
        }

        private void SetAbilitiesModifiers(Weapons.WeaponSheet weapon, Modifiers mod, List<Ability> abilities)
        {
            // The weapon system is read once; a weapon-specific modifier applies only when the
            // table has an entry for both the ability and this system.
            var system = weapon.System;
            Modifiers abilityMod = default, weaponMod = default;
            foreach (var ability in abilities)
            {
                // One ability can contribute both a general modifier and a weapon-system modifier;
                // both are added.
                if (_abilityModifiersTable.TryGetValue(ability, out abilityMod))
                {
                    mod.Add(abilityMod);
                }
                if (_weaponModifiersTable.TryGetValue(ability, system, out weaponMod))
                {
                    mod.Add(weaponMod);
                }
            }
        }

        private void OnKitIndexChange()
        {
            SetUp(Current);
        }
    }
}
