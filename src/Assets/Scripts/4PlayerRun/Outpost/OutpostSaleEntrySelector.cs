/*
 * Plugs the sale-entry types into the generic Selector. Entries come from the list asset, the
 * chosen one is written to the reference asset, and item views are drawn from a pooler of
 * OutpostSaleEntrySelectorItem components.
 */
using System;
using Rentetor.Tools;
using Rentetor.Tools.GUI;
using Rentetor.Tools.References;
using UnityEngine;
using Values;

namespace Rentetor.ValleLia.PlayerRun.Outpost
{
    internal class OutpostSaleEntrySelector : Selector<OutpostSaleEntry, OutpostSaleEntrySelectorItem>
    {
        [Serializable] private class SelectorItemPooler : BehaviourPooler<OutpostSaleEntrySelectorItem> {
            private SelectorItemPooler(int count) : base(count) { }
        }
        [SerializeField] private OutpostSaleEntryReference _selected;
        [SerializeField] private OutpostSaleEntryList _entries;
        [SerializeField] private SelectorItemPooler _pooler;
        protected override ListValue<OutpostSaleEntry> DataSource => _entries;
        protected override Reference<OutpostSaleEntry> SelectedItem => _selected;
        protected override Pooler<OutpostSaleEntrySelectorItem> Pooler => _pooler;
    }
}
