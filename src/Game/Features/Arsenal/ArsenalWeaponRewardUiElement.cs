/*
 * Abstract base for components that each show one aspect of an arsenal weapon reward.
 */
using Rentetor.Tools.GUI;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.Arsenal
{
    [AddComponentMenu("MetalSlug/PlayerRun/Arsenal/" + nameof(ArsenalWeaponRewardUiElement))]
    internal abstract class ArsenalWeaponRewardUiElement : SelectableUiElement<ArsenalWeaponReward> { }
}
