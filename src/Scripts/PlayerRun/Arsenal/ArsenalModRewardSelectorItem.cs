/*
 * Selector entry for one weapon-mod reward; after each base update it passes the item to its view
 * when one is assigned.
 */
using Rentetor.Tools.GUI;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.ArsenalMod
{
    internal class ArsenalModRewardSelectorItem : SelectorItem<ArsenalModReward>
    {
        [SerializeField] private ArsenalModRewardUI _view;

        protected override void OnUpdated()
        {
            base.OnUpdated();

            if (_view)
            {
                _view.SetInstance(_item);
            }
        }
    }
}
