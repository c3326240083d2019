using System;

namespace Rentetor.ValleLia.Difficulty
{
    /// <summary>Base of a difficulty table's settings: the difficulty they apply to.</summary>
    [Serializable]
    public class GameplayDifficultySettings
    {
        public DifficultySetting difficulty;
    }
}
