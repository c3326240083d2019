/*
 * Scales a credit amount by the multiplier set for the picked difficulty, and leaves it unchanged
 * when no difficulty is picked or no settings match.
 */
using System;
using UnityEngine;

namespace Rentetor.ValleLia.Difficulty
{
    /// <summary>Scales the credits the player earns by the picked difficulty.</summary>
    [CreateAssetMenu(fileName = "CreditsDifficultyTable", menuName = "ValleLia/Difficulty/CreditsDifficultyTable")]
    public class CreditsDifficultyTable : DifficultyTable<CreditsDifficultyTable.Settings>
    {
        /// <summary>
        /// RoundToInt rounds halves to even, so 10 × 1.25 = 12.5 gives 12.
        /// </summary>
        public int GetModifiedPrice(int price) => TryGetSettings(out Settings settings) ? Mathf.RoundToInt(price * settings.multiplier) : price;

        [Serializable]
        public class Settings : GameplayDifficultySettings
        {
            public float multiplier = 1f;
        }
    }
}
