/*
 * Concrete selectable view over achievement contexts, made of achievement UI elements; it adds no
 * members.
 */
using Rentetor.Tools;
using Rentetor.Tools.GUI;

namespace Rentetor.ValleLia.PlayerRun.Achievements
{
    public class AchievementContextUI : SelectableUI<AchievementContext, AchievementContextReference, AchievementContextUiElement>
    {
        // Intentionally left empty
    }
}
