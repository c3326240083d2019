/*
 * Shows a bare weapon sheet through a weapon data view by wrapping it in a weapon context: fresh
 * weapon data holding the sheet's ammo value, plus the serialized owner. One context and one
 * weapon data object are created lazily and reused for every sheet.
 */
using Rentetor.ValleLia.Characteristics;
using Rentetor.ValleLia.Characters;
using Rentetor.ValleLia.Weapons;
using Rentetor.ValleLia.Weapons.UI;
using Rentetor.Tools.GUI;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.UI
{
    internal class WeaponSheetDataView : WeaponSheetUiElement
    {
        [SerializeField] private WeaponDataView _dataView = null;
        [SerializeField] private Characteristic _ammo = null;
        [SerializeField] private CharacterSheet _owner = null;

        private WeaponDataContext _context = null;
        private PartySaveData.WeaponData _weaponData = null;

        private WeaponDataContext Context => _context ?? (_context = new WeaponDataContext()) ;
        private PartySaveData.WeaponData WeaponData => _weaponData ?? (_weaponData = new PartySaveData.WeaponData());

        protected override void SetUp(WeaponSheet sheet)
        {
            // A null sheet resets both reused objects and clears the view.
            if(sheet.IsNull())
            {
                WeaponData.ResetElement();
                Context.ResetElement();

                _dataView.SetInstance(null);

                return;
            }

            PartySaveData.WeaponData weaponData = WeaponData;

            weaponData.ResetElement();
            weaponData.SetSheet(sheet);

            // Ammo is read from the sheet's own characteristic value, so no party state is
            // involved.
            weaponData.ammo = sheet.GetValue(_ammo);

            WeaponDataContext context = Context;

            context.ResetElement();

            context.owner = _owner;
            context.sheet = sheet;
            context.weaponData = weaponData;

            _dataView.SetInstance(context);
        }
    }
}
