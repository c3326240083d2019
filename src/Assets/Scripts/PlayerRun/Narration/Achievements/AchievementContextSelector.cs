/*
 * Lets the player pick an achievement from a list asset. The generic selector base lays out pooled
 * selector items, optionally with separators, and writes the chosen entry into a shared reference
 * asset that other views can read.
 */
using Rentetor.Tools;
using Rentetor.Tools.GUI;
using Rentetor.Tools.References;
using UnityEngine;
using Values;

namespace Rentetor.ValleLia.PlayerRun.Achievements
{
    [AddComponentMenu("MetalSlug/PlayerRun/Narration/" + nameof(AchievementContextSelector))]
    public class AchievementContextSelector : Selector<AchievementContext, AchievementContextSelectorItem>
    {
        [SerializeField] private AchievementContextReference _selected;
        [SerializeField] private AchievementContextList _entries;

        [SerializeField] private SelectorItemPooler _pooler;
        [SerializeField] private TransformPooler _separatorPooler;

        protected override ListValue<AchievementContext> DataSource => _entries;

        protected override Reference<AchievementContext> SelectedItem => _selected;

        protected override Pooler<AchievementContextSelectorItem> Pooler => _pooler;

        protected override Pooler<PoolableTransform> PoolerSeparator => _separatorPooler;

        /// <summary>
        /// Separators are pooled only when a separator prefab is set.
        /// </summary>
        protected override bool UseSeparator => _separatorPooler?.Prefab != null;

        /// <summary>
        /// Concrete serializable pooler, so the selector item pooler can be set in the inspector.
        /// </summary>
        [System.Serializable]
        private class SelectorItemPooler : BehaviourPooler<AchievementContextSelectorItem>
        {
            private SelectorItemPooler(int count) : base(count) { }
        }
    }
}
