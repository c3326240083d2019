/*
 * Binds the generic controller item to achievement contexts, their reference asset, element base
 * and view; the list controller pools instances of it.
 */
using Rentetor.Tools;
using Rentetor.Tools.GUI;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.Achievements
{
    [AddComponentMenu("MetalSlug/PlayerRun/Narration/" + nameof(AchievementContextControllerItem))]
    public class AchievementContextControllerItem : UIControllerItem<AchievementContext, AchievementContextReference, AchievementContextUiElement, AchievementContextUI>
    {
        // Intentionally left empty
    }
}
