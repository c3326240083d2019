/*
 * Collects per-characteristic modifier entries and applies them: all flat additions for a
 * characteristic are summed first, then all its percentages are summed and applied once. Instances
 * come from a static pool; Dispose hands the instance back to it, and ResetElement empties the
 * entries.
 */
using System;
using System.Collections.Generic;
using Rentetor.Tools;
using UnityEngine;

namespace Rentetor.ValleLia.Characteristics
{
    /// <summary>
    /// Changes to characteristic values (from abilities, mods...): a flat bonus, then a bonus in percent.
    /// </summary>
    [Serializable]
    public class Modifiers : IPoolable, IDisposable
    {
        [Serializable]
        public class Modifier
        {
            public Characteristic characteristic;
            public int add;
            public int percent;
        }

        [SerializeField] private List<Modifier> _entries = new List<Modifier>();

        public static Modifiers Pool() => StaticPooler<Modifiers>.Get();

        public void Add(Modifiers other)
        {
            // Adding itself would double its own entries, so it is skipped.
            if (other != null && other != this)
            {
                // Copies references to other's Modifier objects, so a later edit to one entry
                // shows in both.
                _entries.AddRange(other._entries);
            }
        }

        /// <summary>What the modifiers make of <paramref name="value"/> (from 0: the flat change they give).</summary>
        public int GetModifiedValue(Characteristic characteristic, int value)
        {
            int add = 0, percent = 0;
            foreach (Modifier modifier in _entries)
            {
                if (modifier.characteristic == characteristic)
                {
                    add += modifier.add;
                    percent += modifier.percent;
                }
            }

            // Value 10, add 2, percent 50 gives 12 × 150 / 100 = 18; percent -100 gives 0.
            // RoundToInt sends .5 to the even number, so 2.5 gives 2.
            return Mathf.RoundToInt((value + add) * (100 + percent) / 100f);
        }

        #region IPoolable
        public void Prepare()
        { }

        public void ResetElement() => _entries.Clear();

        public void Dispose() => StaticPooler<Modifiers>.Free(this);
        #endregion
    }
}
