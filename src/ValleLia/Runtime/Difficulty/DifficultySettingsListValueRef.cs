using System;
using System.Collections.Generic;
using Values;

namespace Rentetor.ValleLia.Difficulty
{
    /// <summary>A list of difficulties given as a constant or as a shared list asset.</summary>
    [Serializable]
    public class DifficultySettingsListValueRef : ValueReference<List<DifficultySetting>, ListValue<DifficultySetting>>
    {
        public DifficultySettingsListValueRef(List<DifficultySetting> value) : base(value)
        {
        }
    }
}
