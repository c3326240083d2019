using Rentetor.Tools;
using Rentetor.Tools.GUI;
using Rentetor.Tools.References;
using Rentetor.ValleLia.Characters;
using UnityEngine;

namespace Rentetor.ValleLia.TeamSelection
{
    /// <summary>The team screen's character list: one entry per character of its list; picking one shows its panel.</summary>
    internal class CharacterSelector : Selector<CharacterSheet, SelectorItem<CharacterSheet>>
    {
        [SerializeField] private CharacterReference _selected;
        [SerializeField] private CharacterList _entries;
        [SerializeField] private SelectorItemPooler _pooler;

        protected override Values.ListValue<CharacterSheet> DataSource => _entries;
        protected override Reference<CharacterSheet> SelectedItem => _selected;
        protected override Pooler<SelectorItem<CharacterSheet>> Pooler => _pooler;

        [System.Serializable]
        private class SelectorItemPooler : BehaviourPooler<SelectorItem<CharacterSheet>>
        {
            private SelectorItemPooler(int count) : base(count) { }
        }
    }
}
