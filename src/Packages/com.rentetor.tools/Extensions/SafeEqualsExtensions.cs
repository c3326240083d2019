namespace Rentetor.Extensions.StringExt
{
    public static class SafeEqualsExtensions
    {
        /// <summary>Ordinal equality that accepts nulls on either side.</summary>
        public static bool SafeEquals(this string value, string other) => string.Equals(value, other, System.StringComparison.Ordinal);
    }
}
