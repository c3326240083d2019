using TMPro;

namespace Rentetor
{
    public static class TextExtensions
    {
        /// <summary>True for no text; <paramref name="text"/> is the text itself.</summary>
        public static bool IsNullOrEmpty(this string value, out string text)
        {
            text = value;
            return string.IsNullOrEmpty(value);
        }

        /// <summary>Sets the text (empty for null) when there is a text component.</summary>
        public static void SafeSetText(this TMP_Text text, string value)
        {
            if (text != null) text.SetText(value ?? string.Empty);
        }

        /// <summary>Sets the text as a hover link to <paramref name="linked"/>, whose description shows over it.</summary>
        public static void SafeSetLink(this TMP_Text text, string value, UnityEngine.Object linked)
            => text.SafeSetText(linked == null ? value : $"<link=\"{(linked as Tools.IUniqueId)?.UniqueId ?? linked.name}\">{value}</link>");

        /// <summary>The number written as the player's culture writes it.</summary>
        public static string ToCulture(this int value) => value.ToString(System.Globalization.CultureInfo.CurrentCulture);

        public static bool IsNullOrWhitespace(this string value) => string.IsNullOrWhiteSpace(value);
    }
}
