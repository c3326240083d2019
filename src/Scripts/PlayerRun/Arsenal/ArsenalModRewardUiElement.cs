/*
 * Base for UI parts that display one weapon-mod reward.
 */
using Rentetor.Tools.GUI;

namespace Rentetor.ValleLia.PlayerRun.ArsenalMod
{
    internal abstract class ArsenalModRewardUiElement : SelectableUiElement<ArsenalModReward> { }
}
