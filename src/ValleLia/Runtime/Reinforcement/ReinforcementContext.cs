using System;
using Rentetor.Tools;
using UnityEngine;

namespace Rentetor.ValleLia.Reinforcement
{
    /// <summary>The run's reinforcement points.</summary>
    [CreateAssetMenu(fileName = "ReinforcementContext", menuName = "ValleLia/Reinforcement/ReinforcementContext")]
    public class ReinforcementContext : RentetorScriptableObject, ISaveable
    {
        [Serializable]
        private class Data
        {
            public int points;
        }

        [NonSerialized] private Data _data;
        private Data SaveData => _data ??= new Data();

        public void Clear() => _data = new Data();
        public string Serialize() => JsonUtility.ToJson(SaveData);
        public void Deserialize(string json) => _data = JsonUtility.FromJson<Data>(json) ?? new Data();
    }
}
