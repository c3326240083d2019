using System.Collections.Generic;
using Rentetor.Tools.FSM;

namespace Rentetor.ValleLia.Difficulty
{
    /// <summary>Makes the run's difficulty one of the list's (the first unlocked one when none is picked yet).</summary>
    internal class EnsureDifficultyFromListTransition : EnsureReferenceFromListTransition<DifficultySetting, DifficultySettingReference, List<DifficultySetting>, DifficultySettingsListValueRef> { }
}
