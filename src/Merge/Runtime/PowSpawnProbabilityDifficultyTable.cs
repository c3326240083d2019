/*
 * Returns the POW spawn probabilities held by the current difficulty settings entry. When settings
 * are found, the probabilities are handed out and the result is the negation of an Equals(null)
 * check. Otherwise the out value is default and the method returns false.
 */
using System;
using Rentetor.ValleLia.PlayerRun;

namespace Rentetor.ValleLia.Difficulty
{
    public class PowSpawnProbabilityDifficultyTable : DifficultyTable<PowSpawnProbabilityDifficultyTable.Settings>
    {
        public bool TryGet(out PowSpawnComputer.SSpawnProbability probabilities)
        {
            if (TryGetSettings(out Settings settings))
            {
                probabilities = settings.probabilities;
                return !probabilities.Equals(null);
            }

            probabilities = default;
            return false;
        }
        
        [Serializable]
        public class Settings : GameplayDifficultySettings
        {
            public PowSpawnComputer.SSpawnProbability probabilities;
        }
    }
}
