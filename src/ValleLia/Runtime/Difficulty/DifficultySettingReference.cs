/*
 * Saves the picked difficulty as its asset name in JSON, and restores it by finding the first
 * difficulty in the full list with that name. An unknown name or empty JSON passes null to
 * SetObject.
 */
using System;
using Rentetor.Tools;
using Rentetor.Tools.References;
using UnityEngine;

namespace Rentetor.ValleLia.Difficulty
{
    /// <summary>The difficulty picked for the run; saved with the run (by name, found again among all the difficulties).</summary>
    [CreateAssetMenu(fileName = "DifficultySettingReference", menuName = "ValleLia/Difficulty/DifficultySettingReference")]
    public class DifficultySettingReference : Reference<DifficultySetting>, ISaveable
    {
        [Serializable]
        private class Data
        {
            public string difficulty;
        }

        [SerializeField] private DifficultySettingsList _allDifficulties;

        #region ISaveable

        public void Clear() => Reset();

        public string Serialize() => JsonUtility.ToJson(new Data { difficulty = HasValue ? Object.name : null });

        public void Deserialize(string json)
        {
            // A null or empty string skips parsing, and JSON without the field leaves the name
            // null, which no named difficulty matches.
            string difficulty = string.IsNullOrEmpty(json) ? null : JsonUtility.FromJson<Data>(json)?.difficulty;
            SetObject(_allDifficulties.GetValue.Find(d => d != null && d.name == difficulty));
        }

        #endregion
    }
}
