using UnityEngine;
using Values;

namespace Rentetor.ValleLia.Difficulty
{
    /// <summary>A list of difficulties (all of them, those shown, those unlocked).</summary>
    [CreateAssetMenu(fileName = "DifficultySettingsList", menuName = "ValleLia/Difficulty/DifficultySettingsList")]
    public class DifficultySettingsList : ListValue<DifficultySetting>
    {
        /// <summary>The difficulty at <paramref name="index"/>, or null past the list's ends.</summary>
        public DifficultySetting Get(int index) => index >= 0 && index < Count ? _value[index] : null;
    }
}
