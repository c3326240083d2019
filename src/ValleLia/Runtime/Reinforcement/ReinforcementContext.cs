/*
 * Keeps the points in a lazily created save record, clamped between zero and the maximum, and
 * writes or reads that record as JSON.
 */
using System;
using Rentetor.Tools;
using UnityEngine;

namespace Rentetor.ValleLia.Reinforcement
{
    /// <summary>The run's reinforcement points, up to a maximum.</summary>
    [CreateAssetMenu(fileName = "ReinforcementContext", menuName = "ValleLia/Reinforcement/ReinforcementContext")]
    public class ReinforcementContext : RentetorScriptableObject, ISaveable
    {
        [Serializable]
        private class Data
        {
            public int points;
        }

        [SerializeField] private int _maxPoints = 3;

        [NonSerialized] private Data _data;
        /// <summary>
        /// Before any load or clear, the first access starts the run at full points.
        /// </summary>
        private Data SaveData => _data ??= new Data { points = _maxPoints };

        public int Points => SaveData.points;
        public int MaxPoints => _maxPoints;
        public bool IsMaxLevel => Points >= _maxPoints;

        /// <summary>
        /// For example, with a maximum of 3 and 2 points, adding 5 gives 3, and removing 5 gives 0.
        /// </summary>
        public void Add(int points) => SaveData.points = Mathf.Min(_maxPoints, SaveData.points + points);

        public void Remove(int points) => SaveData.points = Mathf.Max(0, SaveData.points - points);

        /// <summary>A new run's reinforcements: all of them.</summary>
        public void Clear() => _data = new Data { points = _maxPoints };
        public string Serialize() => JsonUtility.ToJson(SaveData);
        /// <summary>
        /// If parsing yields null, the record starts at zero points, not at the maximum.
        /// </summary>
        public void Deserialize(string json) => _data = JsonUtility.FromJson<Data>(json) ?? new Data();
    }
}
