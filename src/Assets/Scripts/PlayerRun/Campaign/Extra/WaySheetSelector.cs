/*
 * Selector that spawns a pooled item for each campaign sheet in _entries and keeps _selected in
 * sync through the base Selector. After each item is set up, it is moved under a parent transform
 * chosen by its sheet. Way sheets go to the root matching their way index in the run structure,
 * and final sheets go to the final root. Separators are used only when a separator prefab is
 * configured.
 */
using System;
using System.Collections.Generic;

using Rentetor.ValleLia.Campaigns;
using Rentetor.Tools;
using Rentetor.Tools.GUI;
using Rentetor.Tools.References;
using Values;

using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.Campaign
{
    internal class WaySheetSelector : Selector<CampaignSheet, CampaignSheetSelectorItem>
    {
        /// <summary>
        /// Concrete non-generic subclass, so the pooler can be set up as a serialized field.
        /// </summary>
        [Serializable]
        private class SelectorItemPooler : BehaviourPooler<CampaignSheetSelectorItem>
        {
            private SelectorItemPooler(int count) : base(count) { }
        }

        [SerializeField] private CampaignSheetReference _selected = default;
        [SerializeField] private CampaignSheetList _entries = default;
        [Space]
        [SerializeField] private SelectorItemPooler _pooler = default;
        [Space]
        [SerializeField] private TransformPooler _separatorPooler = default;
        [Space]
        [SerializeField] private List<Transform> _roots = default;
        [SerializeField] private Transform _finalRoot = default;
        [SerializeField] private FullRunStructure _structure = default;

        protected override ListValue<CampaignSheet> DataSource => _entries;
        protected override Reference<CampaignSheet> SelectedItem => _selected;
        protected override Rentetor.Tools.Pooler<CampaignSheetSelectorItem> Pooler => _pooler;
        protected override Rentetor.Tools.Pooler<PoolableTransform> PoolerSeparator => _separatorPooler;
        /// <summary>
        /// True only when a separator pooler exists and has a prefab.
        /// </summary>
        protected override bool UseSeparator => _separatorPooler?.Prefab != null;

        /// <summary>
        /// Runs after the base setup. An item whose sheet has no root keeps the parent the base
        /// gave it. Otherwise it is reparented and its local transform is reset, so it sits at the
        /// root's origin.
        /// </summary>
        protected override void AdditionalSetup(SelectorItem<CampaignSheet> selector)
        {
            base.AdditionalSetup(selector);
            var item = selector.Item;
            if (!TryGetRoot(item, out var root))
            {
                return;
            }
            selector.transform.SafeSetParent(root.transform);
            selector.transform.ResetLocal();
        }

        protected override void AdditionalSpawns(bool toggle)
        {
            base.AdditionalSpawns(toggle);
        }

        /// <summary>
        /// The way lookup comes before the final check, so a sheet listed both in a way and in the
        /// final list goes under the way root. A null sheet gets no root.
        /// </summary>
        private bool TryGetRoot(CampaignSheet sheet, out Transform root)
        {
            if (sheet.IsNull())
            {
                root = null;
                return false;
            }

            if (_structure.TryGetWayIndex(sheet, out var path, out var _))
            {
                root = _roots.SafeGet(path);
                return true;
            }
            else if (_structure.IsFinal(sheet))
            {
                root = _finalRoot;
                return true;
            }

            root = null;
            return false;
        }
    }
}
