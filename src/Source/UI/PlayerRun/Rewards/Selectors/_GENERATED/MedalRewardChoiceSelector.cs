/*
 * Supplies a generic selector with the serialized pieces it needs for medal reward choices. These
 * are the list used as data source, the selected-choice reference, the pooler for item views and
 * an optional separator pooler.
 */
using System;
using Values;
using Rentetor.Tools.GUI;
using UnityEngine;
using Rentetor.Tools;
using References = Rentetor.Tools.References.Reference<Rentetor.ValleLia.PlayerRun.MedalRewardChoiceContext>;

namespace Rentetor.ValleLia.PlayerRun
{
    [AddComponentMenu("MetalSlug/PlayerRun/Medal/MedalRewardChoiceSelector")]
    public class MedalRewardChoiceSelector : Rentetor.Tools.GUI.Selector<MedalRewardChoiceContext, MedalRewardChoiceSelectorItem>
    {
        /// <summary>
        /// Concrete serializable subclass of the generic pooler, so the item pooler can be stored
        /// as a serialized field.
        /// </summary>
        [Serializable]
        private class SelectorItemPooler : BehaviourPooler<MedalRewardChoiceSelectorItem>
        {
            private SelectorItemPooler(int count) : base(count) { }
        }
        
        [SerializeField] private MedalRewardChoiceReference _selected;
        [SerializeField] private MedalRewardChoiceList _entries;
        [SerializeField] private SelectorItemPooler _pooler;
        [SerializeField] private TransformPooler _separatorPooler;
        
        protected override ListValue<MedalRewardChoiceContext> DataSource => _entries;
        
        protected override References SelectedItem => _selected;

        protected override Rentetor.Tools.Pooler<MedalRewardChoiceSelectorItem> Pooler => _pooler;
        
        protected override Rentetor.Tools.Pooler<PoolableTransform> PoolerSeparator => _separatorPooler;

        /// <summary>
        /// Separators are used only when a separator pooler exists and has a prefab assigned.
        /// </summary>
        protected override bool UseSeparator => _separatorPooler?.Prefab != null;
    }
}
