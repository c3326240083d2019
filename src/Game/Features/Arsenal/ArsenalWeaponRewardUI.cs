/*
 * Concrete selectable UI tying arsenal weapon rewards to their reference and element types.
 */
using Rentetor.Tools.GUI;

namespace Rentetor.ValleLia.PlayerRun.Arsenal
{
    internal class ArsenalWeaponRewardUI : SelectableUI<ArsenalWeaponReward, ArsenalWeaponRewardReference, ArsenalWeaponRewardUiElement> { }
}
