/*
 * Lists the rewards of an arsenal reward list as pooled selector items and stores the chosen one
 * in a reward reference. Each item, when updated, hands its reward to its own reward UI, if one is
 * assigned.
 */
using Rentetor.ValleLia.PlayerRun.UI;
using Rentetor.ValleLia.Weapons.UI;
using Rentetor.Tools;
using Rentetor.Tools.GUI;
using Rentetor.Tools.References;
using System;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.Arsenal
{
    internal class ArsenalWeaponRewardSelector : Selector<ArsenalWeaponReward, ArsenalWeaponRewardSelectorItem>
    {
        [SerializeField] ArsenalWeaponRewardReference _selected = default;
        [SerializeField] ArsenalWeaponRewardList _entries = default;
        [SerializeField] SelectorItemPooler _pooler = default;

        protected override Values.ListValue<ArsenalWeaponReward> DataSource => _entries;

        protected override Reference<ArsenalWeaponReward> SelectedItem => _selected;

        protected override Pooler<ArsenalWeaponRewardSelectorItem> Pooler => _pooler;

        /// <summary>
        /// Serializable so it can be stored as a field of this component; its constructor only
        /// forwards the count to the base pooler.
        /// </summary>
        [Serializable]
        private class SelectorItemPooler : BehaviourPooler<ArsenalWeaponRewardSelectorItem>
        {
            private SelectorItemPooler(int count) : base(count) { }
        }
    }

    internal class ArsenalWeaponRewardSelectorItem : SelectorItem<ArsenalWeaponReward>
    {
        [SerializeField] ArsenalWeaponRewardUI _view = default;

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
