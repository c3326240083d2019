/*
 * Asset that holds a shared reference to one achievement context, such as the selected entry.
 */
using Rentetor.Tools.References;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.Achievements
{
    [CreateAssetMenu(fileName = nameof(AchievementContextReference), menuName = "MetalSlug/PlayerRun/Narration/" + nameof(AchievementContextReference))]
    public class AchievementContextReference : Reference<AchievementContext> { }
}
