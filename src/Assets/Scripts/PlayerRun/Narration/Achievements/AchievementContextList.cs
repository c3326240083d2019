/*
 * Asset list of achievement contexts that serves as the data source for both the list controller
 * and the selector.
 */
using UnityEngine;
using Values;

namespace Rentetor.ValleLia.PlayerRun.Achievements
{
    [CreateAssetMenu(fileName = "AchievementContext.list.asset", menuName = "MetalSlug/PlayerRun/Narration/" + nameof(AchievementContextList))]
    public class AchievementContextList : ListValue<AchievementContext> { }
}
