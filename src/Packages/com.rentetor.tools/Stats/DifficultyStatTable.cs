using Rentetor.ValleLia.Difficulty;
using UnityEngine;

namespace Rentetor.Tools.Stats
{
    /// <summary>Stats counted per difficulty (e.g. the runs won at each one).</summary>
    [CreateAssetMenu(fileName = "DifficultyStatTable", menuName = "Rentetor/Stats/DifficultyStatTable")]
    public class DifficultyStatTable : StatTable<DifficultySetting>
    {
    }
}
