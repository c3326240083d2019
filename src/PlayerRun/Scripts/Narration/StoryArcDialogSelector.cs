/*
 * Builds a selectable list of story arc dialogs from the StoryArcDialogList asset. The chosen
 * entry is written to the StoryArcDialogReference. Items come from a pooler; separators are added
 * only when the separator pooler has a prefab.
 */
using Rentetor.Tools;
using Rentetor.Tools.GUI;
using Rentetor.Tools.References;
using UnityEngine;
using Values;

namespace Rentetor.ValleLia.PlayerRun.Narration 
{
    [AddComponentMenu("MetalSlug/Narration/StoryArcDialogSelector")]
    public class StoryArcDialogSelector : Selector<ConditionalStoryArcDialog, StoryArcDialogSelectorItem> 
    {
        [SerializeField] private StoryArcDialogReference _selected;
        [SerializeField] private StoryArcDialogList _entries;
        [SerializeField] private SelectorItemPooler _pooler;
        [SerializeField] private TransformPooler _separatorPooler;

        protected override ListValue<ConditionalStoryArcDialog> DataSource 
            => _entries;
        protected override Reference<ConditionalStoryArcDialog> SelectedItem 
            => _selected;
        protected override Pooler<StoryArcDialogSelectorItem> Pooler 
            => _pooler;
        protected override Pooler<PoolableTransform> PoolerSeparator 
            => _separatorPooler;
        protected override bool UseSeparator 
            => _separatorPooler?.Prefab != null;

        [System.Serializable]
        private class SelectorItemPooler 
            : BehaviourPooler<StoryArcDialogSelectorItem> 
        {
            /// <summary>
            /// The count is passed straight to the base pooler.
            /// </summary>
            private SelectorItemPooler(int count) : base(count) { }
        }
    }
}
