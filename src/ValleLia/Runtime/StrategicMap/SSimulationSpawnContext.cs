namespace Rentetor.ValleLia.StrategicMap
{
    /// <summary>A spawn simulated (by design tools) for a given completion count, instead of the player's progress.</summary>
    public struct SSimulationSpawnContext
    {
        /// <summary>
        /// Used in place of the player's progress; a default struct gives zero.
        /// </summary>
        public int CompletionCount;
    }
}
