/*
 * Selector entry for one achievement. After each base update it forwards its current item to an
 * optional view, so the shown details stay in step with the selection.
 */
using Rentetor.Tools;
using Rentetor.Tools.GUI;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.Achievements
{
    [AddComponentMenu("MetalSlug/PlayerRun/Narration/" + nameof(AchievementContextSelectorItem))]
    public class AchievementContextSelectorItem : SelectorItem<AchievementContext>
    {
        [SerializeField] private AchievementContextUI _view;

        protected override void OnUpdated()
        {
            base.OnUpdated();
            
            if (_view)
                _view.SetInstance(_item);
        }
    }
}
