namespace Rentetor.Tools
{
    /// <summary>Draws on UnityEngine.Random.</summary>
    public static class RandomHelper
    {
        /// <summary>True with a chance of <paramref name="percent"/> in 100.</summary>
        public static bool Roll100(int percent) => UnityEngine.Random.Range(0, 100) < percent;
    }
}
