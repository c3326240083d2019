/*
 * Scriptable asset holding the weapon-mod reward shared between states and UI.
 */
using Rentetor.Tools.References;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.ArsenalMod
{
    [CreateAssetMenu(fileName = "ArsenalModRewardReference", menuName = "MetalSlug/PlayerRun/Arsenal/ArsenalModRewardReference")]
    internal class ArsenalModRewardReference : Reference<ArsenalModReward> { }
}
