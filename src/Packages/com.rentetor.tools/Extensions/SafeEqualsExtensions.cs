namespace Rentetor.Extensions.StringExt
{
    public static class SafeEqualsExtensions
    {
        /// <summary>Ordinal equality that accepts nulls on either side.</summary>
        public static bool SafeEquals(this string value, string other) => string.Equals(value, other, System.StringComparison.Ordinal);

        /// <summary>The text with <paramref name="line"/> added as a line of its own.</summary>
        public static string AppendLine(this string value, string line) => string.IsNullOrEmpty(value) ? line : value + "\n" + line;
    }
}
