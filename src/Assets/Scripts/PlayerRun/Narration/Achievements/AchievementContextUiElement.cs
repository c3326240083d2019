/*
 * Abstract base for the parts of an achievement view.
 */
using Rentetor.Tools.GUI;

namespace Rentetor.ValleLia.PlayerRun.Achievements
{
    public abstract class AchievementContextUiElement : SelectableUiElement<AchievementContext>
    {
        // Intentionally left empty
    }
}
