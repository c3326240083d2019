/*
 * Lists the weapon-mod rewards from the reward list asset, writes the chosen one into the shared
 * reward reference, and recycles its item views through a serialized pool.
 */
using Rentetor.Tools;
using Rentetor.Tools.GUI;
using Rentetor.Tools.References;
using UnityEngine;
using Values;

namespace Rentetor.ValleLia.PlayerRun.ArsenalMod
{
    internal class ArsenalModRewardSelector : Selector<ArsenalModReward, ArsenalModRewardSelectorItem>
    {
        [SerializeField] private ArsenalModRewardReference _selected;
        [SerializeField] private ArsenalModRewardList _entries;
        [SerializeField] private SelectorItemPooler _pooler;

        /// <summary>
        /// These three overrides supply the base selector's source list, selection target and pool.
        /// </summary>
        protected override ListValue<ArsenalModReward> DataSource => _entries;
        protected override Reference<ArsenalModReward> SelectedItem => _selected;
        protected override Pooler<ArsenalModRewardSelectorItem> Pooler => _pooler;

        [System.Serializable]
        private class SelectorItemPooler : BehaviourPooler<ArsenalModRewardSelectorItem>
        {
            private SelectorItemPooler(int count) : base(count) { }
        }
    }
}
