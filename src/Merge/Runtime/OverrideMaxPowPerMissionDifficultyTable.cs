/*
 * Returns the OverrideMaxPowPerMissionTable held by the current difficulty settings entry. TryGet
 * succeeds only when settings are found and their table passes IsNotNull. Otherwise the out value
 * is null and the method returns false.
 */
using System;
using Rentetor.ValleLia.PlayerRun;
using Rentetor.Tools;
using Rentetor.Tools.Extensions;

namespace Rentetor.ValleLia.Difficulty
{
    public class OverrideMaxPowPerMissionDifficultyTable : DifficultyTable<OverrideMaxPowPerMissionDifficultyTable.Settings>
    {
        public bool TryGet(out OverrideMaxPowPerMissionTable table)
        {
            if (TryGetSettings(out Settings settings))
            {
                table = settings.table;
                return table.IsNotNull();
            }

            table = null;
            return false;
        }
        
        [Serializable]
        public class Settings : GameplayDifficultySettings
        {
            public OverrideMaxPowPerMissionTable table;
        }
    }
}
