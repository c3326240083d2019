using System;
using System.Collections.Generic;
using UnityEngine;

namespace Rentetor.ValleLia.Abilities
{
    /// <summary>
    /// The level-up weights to use once a number of regions are completed.
    /// </summary>
    [CreateAssetMenu(fileName = "WeightPerCompletionPerLevelTable", menuName = "ValleLia/Abilities/WeightPerCompletionPerLevelTable")]
    public class WeightPerCompletionPerLevelTable : RentetorScriptableObject
    {
        [Serializable]
        public class Entry
        {
            public int completedRegions;
            public WeightModifierPerLevel weights = new WeightModifierPerLevel();
        }

        [SerializeField] private List<Entry> _entries = new List<Entry>();

        /// <summary>The entry with the most completed regions not above <paramref name="completedRegions"/>; null if none.</summary>
        public WeightModifierPerLevel GetWeightPerLevel(int completedRegions)
        {
            Entry best = null;
            foreach (Entry entry in _entries)
            {
                if (entry.completedRegions <= completedRegions && (best == null || entry.completedRegions > best.completedRegions))
                {
                    best = entry;
                }
            }

            return best?.weights;
        }
    }
}
