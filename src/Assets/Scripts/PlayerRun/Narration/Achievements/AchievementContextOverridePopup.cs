/*
 * Asset that pools achievement controller items to show description overrides in popups, closing
 * the generic base over the achievement types.
 */
using Rentetor.Tools.GUI.Popups;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.Achievements
{
    [CreateAssetMenu(fileName = nameof(AchievementContextOverridePopup) + ".asset", menuName = "MetalSlug/PlayerRun/Narration/" + nameof(AchievementContextOverridePopup))]
    internal class AchievementContextOverridePopup : DescriptionOverridePooler<AchievementContext, AchievementContextControllerItem>
    {
        // Intentionally left empty
    }
}
