/*
 * Scriptable list asset of weapon-mod reward offers, used as the mod selector's data source.
 */
using UnityEngine;
using Values;

namespace Rentetor.ValleLia.PlayerRun.ArsenalMod
{
    [CreateAssetMenu(fileName = "ArsenalModRewardList", menuName = "MetalSlug/PlayerRun/Arsenal/ArsenalModRewardList")]
    internal class ArsenalModRewardList : ListValue<ArsenalModReward> { }
}
