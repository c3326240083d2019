/*
 * Returns the MaxPowPerMissionTable held by the current difficulty settings entry. TryGet succeeds
 * only when settings are found and their table passes IsNotNull. Otherwise the out value is null
 * and the method returns false.
 */
using Rentetor.ValleLia.PlayerRun;
using Rentetor.Tools;
using System;
using Rentetor.Tools.Extensions;

namespace Rentetor.ValleLia.Difficulty
{
    public class MaxPowPerMissionDifficultyTable : DifficultyTable<MaxPowPerMissionDifficultyTable.Settings>
    {
        public bool TryGet(out MaxPowPerMissionTable table)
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
            public MaxPowPerMissionTable table;
        }
    }
}
