using System.Collections.Generic;
using Rentetor.ValleLia.LevelBuilding;
using UnityEngine;

namespace Rentetor.ValleLia.Difficulty
{
    /// <summary>A difficulty of the rooms' enemies (its name: "Easy.xxx"...), used when its conditions hold.</summary>
    [CreateAssetMenu(fileName = "RoomProfileDifficulty", menuName = "ValleLia/Difficulty/RoomProfileDifficulty")]
    public class RoomProfileDifficulty : RentetorScriptableObject
    {
        [SerializeField] private List<RoomProfileCondition> _conditions = new List<RoomProfileCondition>();

        public bool IsValid() => _conditions.TrueForAll(c => c == null || c.IsValid());
    }
}
