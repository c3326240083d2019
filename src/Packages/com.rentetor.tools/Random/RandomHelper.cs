namespace Rentetor.Tools
{
    /// <summary>Draws on UnityEngine.Random.</summary>
    public static class RandomHelper
    {
        /// <summary>True with a chance of <paramref name="percent"/> in 100.</summary>
        public static bool Roll100(this int percent) => UnityEngine.Random.Range(0, 100) < percent;

        /// <summary>A value from range.x to range.y, range.y itself only when <paramref name="inclusive"/>.</summary>
        public static int RandomRange(UnityEngine.Vector2Int range, bool inclusive = false) => UnityEngine.Random.Range(range.x, inclusive ? range.y + 1 : range.y);
    }
}
