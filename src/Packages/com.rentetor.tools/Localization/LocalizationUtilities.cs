using System;
using System.Globalization;

namespace Rentetor.Tools.Localization
{
    public static class LocalizationUtilities
    {
        /// <summary>Formats a smart string with one named value: "{Credits}" in <paramref name="format"/> gives <paramref name="value"/>.</summary>
        public static string LFormatSmart<T>(string format, string id, T value, IFormatProvider provider)
            => format?.Replace("{" + id + "}", Convert.ToString(value, provider ?? CultureInfo.CurrentCulture));
    }
}
