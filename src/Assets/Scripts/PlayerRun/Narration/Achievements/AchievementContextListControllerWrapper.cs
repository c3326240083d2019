/*
 * Serializable wrapper that groups the achievement list asset, list controller and selector types
 * for inspector fields.
 */
using System;
using Rentetor.Tools.GUI;

namespace Rentetor.ValleLia.PlayerRun.Achievements
{
    [Serializable]
    public class AchievementContextListControllerWrapper : ListControllerWrapper<AchievementContext, AchievementContextList, AchievementContextListController, AchievementContextSelector>
    {
    }
}
