namespace Rentetor
{
    public static class MathExtensions
    {
        /// <summary>True when the value lies from range.x to range.y.</summary>
        public static bool IsInRange(this float value, UnityEngine.Vector2 range) => value >= range.x && value <= range.y;

        public static bool IsInRange(this UnityEngine.Vector2 range, float value) => value.IsInRange(range);

        public static UnityEngine.Vector2 SetY(this UnityEngine.Vector2 vector, float y) => new UnityEngine.Vector2(vector.x, y);

        public static UnityEngine.Vector3 SetZ(this UnityEngine.Vector3 vector, float z) => new UnityEngine.Vector3(vector.x, vector.y, z);

        /// <summary>The remainder of value / modulo, in [0, modulo) even for a negative value (0 for a modulo of 0).</summary>
        public static int PositiveModulo(this int value, int modulo)
        {
            if (modulo == 0) return 0;
            int remainder = value % modulo;
            return remainder < 0 ? remainder + System.Math.Abs(modulo) : remainder;
        }
    }
}
