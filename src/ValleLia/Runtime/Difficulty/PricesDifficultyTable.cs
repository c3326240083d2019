/*
 * Scales prices, either single values or min–max ranges, by the picked difficulty's multiplier,
 * and leaves them unchanged without matching settings.
 */
using System;
using UnityEngine;

namespace Rentetor.ValleLia.Difficulty
{
    /// <summary>Scales the prices the player pays by the picked difficulty.</summary>
    [CreateAssetMenu(fileName = "PricesDifficultyTable", menuName = "ValleLia/Difficulty/PricesDifficultyTable")]
    public class PricesDifficultyTable : DifficultyTable<PricesDifficultyTable.Settings>
    {
        public int GetModifiedPrice(int price) => TryGetSettings(out Settings settings) ? Mathf.RoundToInt(price * settings.multiplier) : price;

        /// <summary>
        /// Each bound is scaled and rounded on its own: (10, 30) at 1.25 gives (12, 38), since
        /// halves round to even.
        /// </summary>
        public Vector2Int GetModifiedPriceRange(Vector2Int range) => new Vector2Int(GetModifiedPrice(range.x), GetModifiedPrice(range.y));

        [Serializable]
        public class Settings : GameplayDifficultySettings
        {
            public float multiplier = 1f;
        }
    }
}
