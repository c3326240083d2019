using System;
using System.Collections.Generic;
using Rentetor.Tools;
using UnityEngine;

namespace Rentetor.ValleLia.Alert
{
    /// <summary>
    /// The run's alert: the points gathered towards the next level, and the level they have raised it to (each level
    /// needs its number of points; the last level is the highest).
    /// </summary>
    [CreateAssetMenu(fileName = "AlertLevelContext", menuName = "ValleLia/Alert/AlertLevelContext")]
    public class AlertLevelContext : RentetorScriptableObject, ISaveable
    {
        [Serializable]
        private class Data
        {
            public int points;
            public int level;
        }

        [Tooltip("The points each level needs to reach the next")]
        [SerializeField] private List<int> _pointsPerLevel = new List<int> { 3, 4, 5 };

        [NonSerialized] private Data _data;
        private Data SaveData => _data ??= new Data();

        public int Level => SaveData.level;
        public int Points => SaveData.points;
        public bool IsMaxLevel => Level >= _pointsPerLevel.Count;
        public int PointsToNextLevel => _pointsPerLevel.Count > 0 ? _pointsPerLevel[Mathf.Min(Level, _pointsPerLevel.Count - 1)] : int.MaxValue;

        public void Add(int points) => SaveData.points += points;

        public void Remove(int points) => SaveData.points = Mathf.Max(0, SaveData.points - points);

        /// <summary>Goes up a level when the points reach the next one's (those beyond are kept); false at the highest level.</summary>
        public bool TryLevelUp()
        {
            if (Level >= _pointsPerLevel.Count || Points < PointsToNextLevel) return false;
            SaveData.points -= PointsToNextLevel;
            SaveData.level++;
            return true;
        }

        /// <summary>A tester's level up or down, its points back to 0.</summary>
        public void DebugForceLevel(bool up)
        {
            SaveData.level = Mathf.Clamp(Level + (up ? 1 : -1), 0, _pointsPerLevel.Count);
            SaveData.points = 0;
        }

        public void Clear() => _data = new Data();
        public string Serialize() => JsonUtility.ToJson(SaveData);
        public void Deserialize(string json) => _data = JsonUtility.FromJson<Data>(json) ?? new Data();
    }
}
