/*
 * Forwards the weapon sheet to the sheet view, passing null when there is no context.
 */
using Rentetor.ValleLia.Weapons.UI;
using Rentetor.ValleLia.Weapons;
using Rentetor.Tools.GUI;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.UI
{
    class WeaponDataSheetView : WeaponDataUiElement
    {
        [SerializeField] WeaponSheetView _sheetView;

        protected override void SetUp(WeaponDataContext context)
        {
            _sheetView.SetInstance(context?.sheet);
        }
    }
}
