/*
 * Base for settings kept per difficulty: it reads the picked difficulty from the reference and
 * returns the first non-null settings entry made for it.
 */
using System.Collections.Generic;
using Rentetor.Tools.References;
using UnityEngine;

namespace Rentetor.ValleLia.Difficulty
{
    /// <summary>Settings for each difficulty; the ones in use are those of the picked difficulty.</summary>
    public abstract class DifficultyTable<TSettings> : RentetorScriptableObject where TSettings : GameplayDifficultySettings
    {
        [SerializeField] private DifficultySettingReference _selected;
        [SerializeField] private List<TSettings> _settings = new List<TSettings>();

        protected bool TryGetSettings(out TSettings settings)
        {
            DifficultySetting difficulty = _selected.SafeGetObject();
            // With no picked difficulty or no matching entry, the settings are null and the method
            // returns false.
            settings = difficulty.IsNull() ? null : _settings.Find(s => s != null && s.difficulty == difficulty);
            return settings != null;
        }
    }
}
