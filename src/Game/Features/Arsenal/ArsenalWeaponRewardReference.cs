/*
 * Editor-creatable asset holding a single arsenal weapon reward, used as shared selection and
 * popup state.
 */
using Rentetor.Tools.References;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.Arsenal
{
    [CreateAssetMenu(fileName = nameof(ArsenalWeaponRewardReference), menuName = "MetalSlug/PlayerRun/Arsenal/" + nameof(ArsenalWeaponRewardReference))]
    internal class ArsenalWeaponRewardReference : Reference<ArsenalWeaponReward>
    {
    }
}
