using System;
using System.Collections.Generic;
using Rentetor.Tools;
using UnityEngine;

namespace Rentetor.ValleLia.StrategicMap
{
    /// <summary>The campaign's strategic map: the nodes visited so far, in order.</summary>
    [CreateAssetMenu(fileName = "StrategicMapContext", menuName = "ValleLia/StrategicMap/StrategicMapContext")]
    public class StrategicMapContext : RentetorScriptableObject, ISaveable
    {
        [Serializable]
        private class Data
        {
            public List<string> visitedNodes = new List<string>();
        }

        [NonSerialized] private Data _data;
        private Data SaveData => _data ??= new Data();

        public void Clear() => _data = new Data();
        public string Serialize() => JsonUtility.ToJson(SaveData);
        public void Deserialize(string json) => _data = JsonUtility.FromJson<Data>(json) ?? new Data();
    }
}
