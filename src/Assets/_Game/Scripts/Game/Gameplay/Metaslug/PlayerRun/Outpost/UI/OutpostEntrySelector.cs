/*
 * Connects the generic selector to outpost entries: the entry list asset is the data source, the
 * entry reference stores the selected entry, and a pooler supplies the item views. The base
 * Selector does the work through these three properties.
 */
using System;
using Rentetor.Tools;
using Rentetor.Tools.GUI;
using Values;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.Outpost
{
    internal class OutpostEntrySelector : Selector<OutpostEntry, OutpostEntrySelectorItem>
    {
        [SerializeField]
        private OutpostEntryReference _selected;
        
        [SerializeField]
        private OutpostEntryList _entries;

        [SerializeField]
        private SelectorItemPooler _pooler;

        protected override ListValue<OutpostEntry> DataSource => _entries;
        protected override Rentetor.Tools.References.Reference<OutpostEntry> SelectedItem => _selected;
        protected override Pooler<OutpostEntrySelectorItem> Pooler => _pooler;

        /// <summary>
        /// Concrete pooler type for the selector's item views, held in the serialized _pooler
        /// field.
        /// </summary>
        [Serializable]
        private class SelectorItemPooler : BehaviourPooler<OutpostEntrySelectorItem>
        {
            private SelectorItemPooler(int count) : base(count)
            {
            }
        }
    }
}
