using TMPro;

namespace Rentetor
{
    public static class TextExtensions
    {
        /// <summary>Sets the text (empty for null) when there is a text component.</summary>
        public static void SafeSetText(this TMP_Text text, string value)
        {
            if (text != null) text.SetText(value ?? string.Empty);
        }

        public static bool IsNullOrWhitespace(this string value) => string.IsNullOrWhiteSpace(value);
    }
}
