/*
 * Selectable UI for weapon-mod rewards, bound to the shared reward reference.
 */
using Rentetor.Tools.GUI;

namespace Rentetor.ValleLia.PlayerRun.ArsenalMod
{
    internal class ArsenalModRewardUI : SelectableUI<ArsenalModReward, ArsenalModRewardReference, ArsenalModRewardUiElement> { }
}
