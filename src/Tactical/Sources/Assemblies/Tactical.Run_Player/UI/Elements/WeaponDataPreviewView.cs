/*
 * Drives the global weapon tooltip preview from this element's current weapon context. Each
 * refresh first stops any preview this element started, then, if the element is active and has a
 * context, starts a new one for a chosen character and the weapon.
 */
using Rentetor.ValleLia.Characters;
using Rentetor.ValleLia.TacticMap.Weapons.UI;
using Rentetor.ValleLia.Weapons;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.UI
{
    internal class WeaponDataPreviewView : WeaponDataUiElement
    {
        [SerializeField] private CharacterReference _selectedCharacter = null;
        [SerializeField] private CharacterSheet _defaultCharacter = null;

        private WeaponDataContext _registerWeapon = null;

        protected override void AdditionnalRegister(bool toggle)
        {
            base.AdditionnalRegister(toggle);

            UpdatePreview();
        }

        protected override void SetUp(WeaponDataContext instance) => UpdatePreview();

        private void UpdatePreview()
        {
            WeaponDataContext current = Current;
            bool isActiveAndEnabled = this.isActiveAndEnabled;

            // Stopped even when the element is now inactive, so a hidden element leaves no preview
            // running.
            if (_registerWeapon != null)
            {
                _registerWeapon = null;
                WeaponTooltipPreview.TryKill();
            }

            if (!isActiveAndEnabled || current == null)
                return;

            CharacterSheet unitSheet = GetUnitSheet(current);
            WeaponSheet weaponSheet = GetWeaponSheet(current);

            WeaponTooltipPreview.Set(unitSheet.UniqueId, weaponSheet.UniqueId);
            // Remembered so the next refresh knows it has a preview to stop.
            _registerWeapon = current;
        }

        /// <summary>
        /// Character priority: the selected character, then the context's owner, then the
        /// serialized default.
        /// </summary>
        private CharacterSheet GetUnitSheet(WeaponDataContext current)
        {
            CharacterSheet selectedCharacter = _selectedCharacter.SafeGetObject();

            if (selectedCharacter.IsNotNull())
                return selectedCharacter;

            if (current.owner.IsNotNull())
                return current.owner;

            return _defaultCharacter;
        }

        private WeaponSheet GetWeaponSheet(WeaponDataContext current) => current.sheet;
    }
}
