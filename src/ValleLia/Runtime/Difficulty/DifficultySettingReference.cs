using Rentetor.Tools.References;
using UnityEngine;

namespace Rentetor.ValleLia.Difficulty
{
    /// <summary>The difficulty picked for the run.</summary>
    [CreateAssetMenu(fileName = "DifficultySettingReference", menuName = "ValleLia/Difficulty/DifficultySettingReference")]
    public class DifficultySettingReference : Reference<DifficultySetting>
    {
    }
}
