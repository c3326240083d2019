/*
 * Passes the reward's weapon sheet to a weapon sheet view, or null when there is no reward.
 */
using Rentetor.ValleLia.Weapons.UI;
using Rentetor.Tools;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.Arsenal
{
    [AddComponentMenu("MetalSlug/PlayerRun/Arsenal/" + nameof(ArsenalWeaponRewardSheetView))]
    internal class ArsenalWeaponRewardSheetView : ArsenalWeaponRewardUiElement
    {
        [SerializeField] WeaponSheetView _sheetView = default;

        protected override void SetUp(ArsenalWeaponReward instance)
        {
            _sheetView.SetInstance(instance?.Sheet);
        }
    }
}
