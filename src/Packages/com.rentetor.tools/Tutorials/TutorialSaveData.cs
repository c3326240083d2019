/*
 * Records which tutorials were shown as a list of their UniqueIds and persists it as JSON through
 * ISaveable. The screen transition checks IsShown, then calls SetShown before it opens each popup.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Rentetor.Tools.Tutorials
{
    /// <summary>The tutorials the profile has already been shown (each is shown once).</summary>
    [CreateAssetMenu(fileName = "TutorialSaveData", menuName = "Rentetor/Tutorials/TutorialSaveData")]
    public class TutorialSaveData : RentetorScriptableObject, ISaveable
    {
        [Serializable]
        private class Data
        {
            public List<string> shown = new List<string>();
        }

        [NonSerialized] private Data _data;
        private Data SaveData => _data ??= new Data();

        /// <summary>
        /// Matches by UniqueId, which for Tutorial is its asset name, so a renamed asset counts as
        /// not shown. The tutorial passed in must not be null.
        /// </summary>
        public bool IsShown(Tutorial tutorial) => SaveData.shown.Contains(tutorial.UniqueId);

        public void SetShown(Tutorial tutorial)
        {
            if (!IsShown(tutorial)) SaveData.shown.Add(tutorial.UniqueId);
        }

        public void Clear() => _data = new Data();
        public string Serialize() => JsonUtility.ToJson(SaveData);
        public void Deserialize(string json) => _data = JsonUtility.FromJson<Data>(json) ?? new Data();
    }
}
