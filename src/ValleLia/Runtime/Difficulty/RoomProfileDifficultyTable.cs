using System.Collections.Generic;
using UnityEngine;

namespace Rentetor.ValleLia.Difficulty
{
    /// <summary>The rooms' difficulty by the regions won in the run (the last one beyond), unless a tester forced one.</summary>
    [CreateAssetMenu(fileName = "RoomProfileDifficultyTable", menuName = "ValleLia/Difficulty/RoomProfileDifficultyTable")]
    public class RoomProfileDifficultyTable : RentetorScriptableObject
    {
        [SerializeField] private List<RoomProfileDifficulty> _profiles = new List<RoomProfileDifficulty>();

        public RoomProfileDifficulty ForceProfile { get; set; }

        /// <summary>The forced profile, else the one of <paramref name="regionsWon"/> or the nearest below it whose conditions hold.</summary>
        public RoomProfileDifficulty GetProfile(int regionsWon)
        {
            if (ForceProfile != null) return ForceProfile;
            for (int i = Mathf.Min(regionsWon, _profiles.Count - 1); i >= 0; i--)
            {
                if (_profiles[i] != null && _profiles[i].IsValid()) return _profiles[i];
            }
            return null;
        }
    }
}
