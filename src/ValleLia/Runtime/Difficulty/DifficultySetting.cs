using UnityEngine;

namespace Rentetor.ValleLia.Difficulty
{
    /// <summary>A difficulty the player can pick; the difficulty tables hold their settings for each one.</summary>
    [CreateAssetMenu(fileName = "DifficultySetting", menuName = "ValleLia/Difficulty/DifficultySetting")]
    public class DifficultySetting : RentetorScriptableObject
    {
        public override string ToString() => name;
    }
}
