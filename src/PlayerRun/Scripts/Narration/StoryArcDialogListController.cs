/*
 * Fills a UI list from the StoryArcDialogList asset. Item controllers come from a pooler, and
 * separators from a second pooler. Separators are used only when the separator pooler is set and
 * has a prefab, so leaving the prefab empty turns them off. A wrapper type bundles the list,
 * controller and selector types for use as one serializable field.
 */
using Rentetor.Tools;
using Rentetor.Tools.GUI;
using UnityEngine;
using Values;

namespace Rentetor.ValleLia.PlayerRun.Narration 
{
    [AddComponentMenu("MetalSlug/Narration/StoryArcDialogListController")]
    public class StoryArcDialogListController : ListUIController<ConditionalStoryArcDialog, StoryArcDialogControllerItem> 
    {
        [SerializeField] private StoryArcDialogList _entries;
        [SerializeField] private ControllerItemPooler _pooler;
        [SerializeField] private TransformPooler _separatorPooler;

        protected override ListValue<ConditionalStoryArcDialog> DataSource 
            => _entries;
        protected override Pooler<StoryArcDialogControllerItem> Pooler 
            => _pooler;
        protected override Pooler<PoolableTransform> PoolerSeparator 
            => _separatorPooler;
        protected override bool UseSeparator 
            => _separatorPooler?.Prefab != null;

        [System.Serializable]
        private class ControllerItemPooler 
            : BehaviourPooler<StoryArcDialogControllerItem> 
        {
            /// <summary>
            /// The count is passed straight to the base pooler.
            /// </summary>
            private ControllerItemPooler(int count) : base(count) { }
        }
    }

    [System.Serializable]
    public class StoryArcDialogListControllerWrapper 
        : ListControllerWrapper<ConditionalStoryArcDialog, StoryArcDialogList, StoryArcDialogListController, StoryArcDialogSelector> { }
}
