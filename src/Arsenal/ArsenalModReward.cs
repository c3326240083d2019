/*
 * Holds one weapon-mod reward offer: the receiving character, the weapon, the mod it brings, the
 * mod it would replace, and the weapon data before and after modding. It is shown as a selectable
 * item, and listeners registered through RegisterUpdateCallback are notified each time Setup
 * overwrites the values.
 */
using Rentetor.ValleLia.Characters;
using Rentetor.ValleLia.Weapons;
using Rentetor.ValleLia.WeaponMods;
using Rentetor.Tools.GUI;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.ArsenalMod
{
    internal class ArsenalModReward : ISelectable, IUpdateable, IUpdateable<System.Action>
    {
        private System.Action _onChangeCallback;

        public CharacterSheet Owner { get; private set; }
        public WeaponModSheet BaseWeaponMod { get; private set; }
        public WeaponModSheet WeaponMod { get; private set; }
        public WeaponSheet WeaponSheet { get; private set; }
        public PartySaveData.WeaponData BaseWeaponData { get; private set; }
        public PartySaveData.WeaponData ModdedWeaponData { get; private set; }
        public bool IsLevelUp { get; private set; }
        public WeaponSystem System => WeaponSheet?.System;

        internal ArsenalModReward(CharacterSheet owner, WeaponSheet weaponSheet, WeaponModSheet baseWeaponMod, WeaponModSheet weaponMod,
            PartySaveData.WeaponData baseWeaponData, PartySaveData.WeaponData moddedWeaponData, bool isLevelUp)
        {
            // No listener can be registered yet during construction, so the callback invoke inside
            // Setup does nothing here.
            Setup(owner, weaponSheet, baseWeaponMod, weaponMod, baseWeaponData, moddedWeaponData, isLevelUp);
        }

        internal void Setup(CharacterSheet owner, WeaponSheet weaponSheet, WeaponModSheet baseWeaponMod, WeaponModSheet weaponMod,
            PartySaveData.WeaponData baseWeaponData, PartySaveData.WeaponData moddedWeaponData, bool isLevelUp)
        {
            Owner = owner;
            BaseWeaponMod = baseWeaponMod;
            WeaponMod = weaponMod;
            WeaponSheet = weaponSheet;
            BaseWeaponData = baseWeaponData;
            ModdedWeaponData = moddedWeaponData;
            IsLevelUp = isLevelUp;
            CallUpdateCallback();
        }

        #region ISelectable

        public Sprite Sprite => null;

        /// <summary>
        /// Falls back to the base mod's name when no new mod is set, and is null when neither
        /// exists.
        /// </summary>
        public string DisplayName => (WeaponMod.Safe() ?? BaseWeaponMod.Safe())?.name;

        #endregion

        #region IUpdateable

        /// <summary>
        /// True adds the callback and false removes it; removing one that was never added leaves
        /// the delegate unchanged.
        /// </summary>
        public void RegisterUpdateCallback(System.Action callback, bool toggle)
        {
            if (toggle)
            {
                _onChangeCallback += callback;
            }
            else
            {
                _onChangeCallback -= callback;
            }
        }

        #endregion

        public override string ToString()
        {
            // Produces the owner name, weapon id and mod name as "Owner.weaponId+ModName"; any
            // missing part becomes empty text.
            return $"{Owner.Safe()?.name}.{BaseWeaponData?.id}+{WeaponMod.Safe()?.name}";
        }

        private void CallUpdateCallback()
        {
            _onChangeCallback?.Invoke();
        }
    }
}
