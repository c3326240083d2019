/*
 * Binds the generic selector to a list of special actions as its entries, a reference that
 * receives the picked action, and a pooler of entry views.
 */
using System;
using Rentetor.Tools;
using Rentetor.Tools.GUI;
using Rentetor.Tools.References;
using UnityEngine;
using Values;

namespace Rentetor.ValleLia.TacticMap.UI
{
    /// <summary>A list of special actions (the strategic assets offered...): one entry each; picking one sets the picked action.</summary>
    public class SpecialActionProxySelector : Selector<SpecialActionProxy, SelectorItem<SpecialActionProxy>>
    {
        [SerializeField] private SpecialActionProxyList _entries;
        [SerializeField] private SpecialActionProxyReference _selected;
        [SerializeField] private ItemPooler _pooler;

        protected override ListValue<SpecialActionProxy> DataSource => _entries;
        protected override Reference<SpecialActionProxy> SelectedItem => _selected;
        protected override Pooler<SelectorItem<SpecialActionProxy>> Pooler => _pooler;

        /// <summary>
        /// A nested serializable pooler lets the _pooler field keep its settings on the component;
        /// its constructor only passes the count on to the base.
        /// </summary>
        [Serializable]
        private class ItemPooler : BehaviourPooler<SelectorItem<SpecialActionProxy>>
        {
            private ItemPooler(int count) : base(count) { }
        }
    }
}
