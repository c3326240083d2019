/*
 * Maps special actions to price ranges in a serialized dictionary and serves them through the
 * generic table base. TryGetValue looks an action up through the Dictionary override and unwraps
 * the SPriceRange into a Vector2Int. It then passes that range through the difficulty table when
 * one is assigned. An unknown action yields false with a zero vector. The nested map only forwards
 * each dictionary constructor to its serializable base.
 */
using System;
using System.Collections.Generic;
using Rentetor.ValleLia.Difficulty;
using Rentetor.ValleLia.TacticMap;
using Rentetor.Tools;
using Rentetor.Tools.Tables;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.Outpost
{
    [CreateAssetMenu(fileName = "SpecialActionPriceTable.table.asset", menuName = "MetalSlug/SpecialActionsSpecialActionPriceTable")]
    public class SpecialActionPriceTable : ValueTable<SpecialActionProxy, SPriceRange> {
        [Serializable] private class SpecialActionPricePair : Pair<SpecialActionProxy, SPriceRange> { }
        [Serializable] private class SpecialActionPriceMap : SerializedDictionary<SpecialActionProxy, SPriceRange, SpecialActionPricePair> {
            public SpecialActionPriceMap() : base() { }
            public SpecialActionPriceMap(IDictionary<SpecialActionProxy, SPriceRange> dictionary) : base(dictionary) { }
            public SpecialActionPriceMap(IEqualityComparer<SpecialActionProxy> comparer) : base(comparer) { }
            public SpecialActionPriceMap(int capacity) : base(capacity) { }
            public SpecialActionPriceMap(IEnumerable<(SpecialActionProxy, SPriceRange)> enumerable) : base(enumerable) { }
            public SpecialActionPriceMap(IDictionary<SpecialActionProxy, SPriceRange> dictionary, IEqualityComparer<SpecialActionProxy> comparer) : base(dictionary, comparer) { }
            public SpecialActionPriceMap(int capacity, IEqualityComparer<SpecialActionProxy> comparer) : base(capacity, comparer) { }
            public SpecialActionPriceMap(IEnumerable<(SpecialActionProxy, SPriceRange)> enumerable, IEqualityComparer<SpecialActionProxy> comparer) : base(enumerable, comparer) { }
        }
        
        [SerializeField] private PricesDifficultyTable _difficultyTable;
        [SerializeField] private SpecialActionPriceMap _entries;

        /// <summary>
        /// The base class performs its lookups on this serialized map.
        /// </summary>
        protected override IDictionary<SpecialActionProxy, SPriceRange> Dictionary => _entries;

        public bool TryGetValue(SpecialActionProxy key, out Vector2Int value) {
            if (base.TryGetValue(key, out SPriceRange result)) {
                value = result.Range;
                if (_difficultyTable.IsNotNull()) {
                    value = _difficultyTable.GetModifiedPriceRange(value);
                }
                return true;
            }
            // The default Vector2Int is (0, 0).
            value = default;
            return false;
        }
    }
}
