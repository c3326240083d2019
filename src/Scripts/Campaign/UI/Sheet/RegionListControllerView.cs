/*
 * Binds the region sheet list to a pooled list of region UI controllers, with optional separators
 * drawn from a second pooler.
 */
using Rentetor.Tools;
using Rentetor.Tools.GUI;
using System;
using UnityEngine;
using UnityEngine.Serialization;
using Values;

namespace Rentetor.ValleLia.Campaigns
{
    internal class RegionListControllerView : ListUIController<RegionSheet, RegionUIController>
    {
        [SerializeField] private RegionSheetList _regions = default;

        [SerializeField] private RegionControllerItemPooler _pooler = default;
        [FormerlySerializedAs("_separators")]
        [SerializeField] private TransformPooler _separatorPooler;

        protected override ListValue<RegionSheet> DataSource => _regions;

        protected override Pooler<RegionUIController> Pooler => _pooler;

        /// <summary>
        /// Separators are enabled only when the separator pooler has a prefab assigned.
        /// </summary>
        protected override bool UseSeparator => _separatorPooler.Prefab != null;
        protected override Pooler<PoolableTransform> PoolerSeparator => _separatorPooler;

        /// <summary>
        /// A closed, serializable subclass of the generic behaviour pooler for region controllers;
        /// the count goes straight to the base constructor.
        /// </summary>
        [Serializable]
        public class RegionControllerItemPooler : BehaviourPooler<RegionUIController>
        {
            public RegionControllerItemPooler(int count) : base(count) { }
        }
    }
}
