using System;
using Rentetor.Tools;
using Rentetor.Tools.GUI;
using Rentetor.Tools.References;
using UnityEngine;
using Values;

namespace Rentetor.ValleLia.Abilities
{
    /// <summary>
    /// A list of abilities (a level up's choices, a weapon's abilities...): one entry each; picking one sets the picked ability.
    /// </summary>
    public class AbilityListUIController : Selector<AbilityContext, SelectorItem<AbilityContext>>
    {
        [SerializeField] private AbilityList _entries;
        [SerializeField] private AbilityReference _selected;
        [SerializeField] private ItemPooler _pooler;

        protected override ListValue<AbilityContext> DataSource => _entries;
        protected override Reference<AbilityContext> SelectedItem => _selected;
        protected override Pooler<SelectorItem<AbilityContext>> Pooler => _pooler;

        [Serializable]
        private class ItemPooler : BehaviourPooler<SelectorItem<AbilityContext>>
        {
            private ItemPooler(int count) : base(count) { }
        }
    }
}
