/*
 * Concrete selectable UI bridge over the achievement context types, so it can be added as a named
 * component; it adds no members.
 */
using Rentetor.Tools.GUI;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.Achievements
{
    [AddComponentMenu("MetalSlug/PlayerRun/Narration/" + nameof(AchievementContextBridge))]
    internal class AchievementContextBridge : SelectableUIBride<AchievementContext, AchievementContextReference, AchievementContextUiElement, AchievementContextUI>
    {
    }
}
