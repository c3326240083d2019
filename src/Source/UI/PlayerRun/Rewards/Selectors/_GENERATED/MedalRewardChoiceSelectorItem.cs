/*
 * Selector entry for a medal reward choice that forwards its item to the assigned reward choice UI
 * after each update.
 */
using Rentetor.Tools.GUI;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun
{
    [AddComponentMenu("MetalSlug/PlayerRun/Medal/MedalRewardChoiceSelectorItem")]
    public class MedalRewardChoiceSelectorItem : SelectorItem<MedalRewardChoiceContext>
    {
        [SerializeField] private MedalRewardChoiceUI _view;

        protected override void OnUpdated()
        {
            // Runs the base update before forwarding _item to the view.
            base.OnUpdated();
            if (_view)
            {
                _view.SetInstance(_item);
            }
        }
    }
}
