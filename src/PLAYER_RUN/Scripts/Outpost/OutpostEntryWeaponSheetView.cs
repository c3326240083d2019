/*
 * Forwards the outpost entry's weapon sheet to a weapon sheet view, and passes null when there is
 * no entry or no weapon.
 */
using Rentetor.ValleLia.Weapons;
using Rentetor.ValleLia.Weapons.UI;
using Rentetor.Tools.GUI;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.Outpost
{
    class OutpostEntryWeaponSheetView : OutpostEntryUiElement
    {
        [SerializeField]
        private WeaponSheetView _sheetView;

        protected override void SetUp(OutpostEntry instance)
        {
            _sheetView.SetInstance(instance?.Weapon);
        }
    }
}
