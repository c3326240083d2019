/*
 * Binds the generic selector to difficulties: the difficulties list asset supplies the entries,
 * the difficulty reference receives the pick, and the pooler supplies the entry views.
 */
using Rentetor.Tools;
using Rentetor.Tools.GUI;
using Rentetor.Tools.References;
using UnityEngine;

namespace Rentetor.ValleLia.Difficulty
{
    /// <summary>The difficulties shown at the start of a run; picking an unlocked one makes it the run's difficulty.</summary>
    internal class DifficultySelector : Selector<DifficultySetting, DifficultySelectorItem>
    {
        [SerializeField] private DifficultySettingReference _selected;
        [SerializeField] private DifficultySettingsList _entries;
        [SerializeField] private SelectorItemPooler _pooler;

        protected override Values.ListValue<DifficultySetting> DataSource => _entries;
        protected override Reference<DifficultySetting> SelectedItem => _selected;
        protected override Pooler<DifficultySelectorItem> Pooler => _pooler;

        /// <summary>
        /// The class is serializable so the pooler can be set up in the inspector as a field of the
        /// selector.
        /// </summary>
        [System.Serializable]
        private class SelectorItemPooler : BehaviourPooler<DifficultySelectorItem>
        {
            private SelectorItemPooler(int count) : base(count) { }
        }
    }
}
