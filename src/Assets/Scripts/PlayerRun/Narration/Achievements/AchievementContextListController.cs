/*
 * Shows the entries of an achievement context list asset as pooled controller items, with optional
 * pooled separators between them. All behavior lives in the generic base, which reads the members
 * overridden here.
 */
using Rentetor.Tools;
using Rentetor.Tools.GUI;
using UnityEngine;
using Values;

namespace Rentetor.ValleLia.PlayerRun.Achievements
{
    [AddComponentMenu("MetalSlug/PlayerRun/Narration/" + nameof(AchievementContextListController))]
    public class AchievementContextListController : ListUIController<AchievementContext, AchievementContextControllerItem>
    {
        [SerializeField] private AchievementContextList _entries;

        [SerializeField] private ControllerItemPooler _pooler;
        [SerializeField] private TransformPooler _separatorPooler;

        protected override ListValue<AchievementContext> DataSource => _entries;

        protected override Pooler<AchievementContextControllerItem> Pooler => _pooler;

        protected override Pooler<PoolableTransform> PoolerSeparator => _separatorPooler;

        /// <summary>
        /// Separators are used only when a separator pooler is assigned and has a prefab.
        /// </summary>
        protected override bool UseSeparator => _separatorPooler?.Prefab != null;

        /// <summary>
        /// Concrete serializable pooler type, so the inspector can hold the item pooler field.
        /// </summary>
        [System.Serializable]
        private class ControllerItemPooler : BehaviourPooler<AchievementContextControllerItem>
        {
            private ControllerItemPooler(int count) : base(count) { }
        }
    }
}
