using System;
using Rentetor.Tools;
using UnityEngine;

namespace Rentetor.ValleLia.Alert
{
    /// <summary>The run's alert: the points gathered and the level they have raised it to.</summary>
    [CreateAssetMenu(fileName = "AlertLevelContext", menuName = "ValleLia/Alert/AlertLevelContext")]
    public class AlertLevelContext : RentetorScriptableObject, ISaveable
    {
        [Serializable]
        private class Data
        {
            public int points;
            public int level;
        }

        [NonSerialized] private Data _data;
        private Data SaveData => _data ??= new Data();

        public void Clear() => _data = new Data();
        public string Serialize() => JsonUtility.ToJson(SaveData);
        public void Deserialize(string json) => _data = JsonUtility.FromJson<Data>(json) ?? new Data();
    }
}
