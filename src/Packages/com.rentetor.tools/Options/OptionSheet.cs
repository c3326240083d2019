/*
 * Keeps option values as key/value string pairs in a list that is saved and loaded as JSON through
 * the ISaveable members. The list is created lazily on first access, so Serialize before any load
 * writes an empty list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Rentetor.Tools.Options
{
    /// <summary>A sheet of option values (system-wide or per profile), each kept by its option key.</summary>
    [CreateAssetMenu(fileName = "OptionSheet", menuName = "Rentetor/Options/OptionSheet")]
    public class OptionSheet : RentetorScriptableObject, ISaveable
    {
        [Serializable]
        private class Entry
        {
            public string key;
            public string value;
        }

        [Serializable]
        private class Data
        {
            public List<Entry> options = new List<Entry>();
        }

        /// <summary>
        /// Unity does not serialize this field with the asset, so values live only in the JSON that
        /// Serialize and Deserialize exchange.
        /// </summary>
        [NonSerialized] private Data _data;
        private Data SaveData => _data ??= new Data();

        public void Clear() => _data = new Data();
        public string Serialize() => JsonUtility.ToJson(SaveData);
        /// <summary>
        /// Falls back to an empty Data when FromJson gives null, so SaveData never hands out null.
        /// </summary>
        public void Deserialize(string json) => _data = JsonUtility.FromJson<Data>(json) ?? new Data();
    }
}
