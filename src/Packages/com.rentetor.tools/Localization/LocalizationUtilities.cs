using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace Rentetor.Tools.Localization
{
    public static class LocalizationUtilities
    {
        /// <summary>Formats a smart string with one named value: "{Credits}" in <paramref name="format"/> gives <paramref name="value"/>.</summary>
        public static string LFormatSmart<T>(string format, string id, T value, IFormatProvider provider)
            => format?.Replace("{" + id + "}", Convert.ToString(value, provider ?? CultureInfo.CurrentCulture));

        /// <summary>
        /// Formats a smart string with named values: "{Name}" gives the value, "{Name:0.0}" formats it, and for a flag
        /// "{Name:yes|no}" gives the first choice when it is true, the second else (choices may hold placeholders), and for a
        /// count "{Name:p:{} item|{} items}" gives the first choice for one, the second else, "{}" standing for the count.
        /// </summary>
        public static string LFormatSmart<T>(this string format, IDictionary<string, T> values)
        {
            if (string.IsNullOrEmpty(format)) return format;
            var result = new StringBuilder();
            for (int i = 0; i < format.Length; i++)
            {
                int end = format[i] == '{' ? ClosingBrace(format, i) : -1;
                if (end < 0)
                {
                    result.Append(format[i]);
                    continue;
                }
                string placeholder = format.Substring(i + 1, end - i - 1);
                int colon = placeholder.IndexOf(':');
                string name = colon < 0 ? placeholder : placeholder.Substring(0, colon);
                string options = colon < 0 ? null : placeholder.Substring(colon + 1);
                if (!values.TryGetValue(name, out T found)) result.Append('{').Append(placeholder).Append('}');
                else if (found is bool flag && options != null && options.Contains('|'))
                {
                    string[] choices = options.Split('|');
                    result.Append(LFormatSmart(flag ? choices[0] : choices[1], values));
                }
                else if (options != null && options.StartsWith("p:") && options.Contains('|'))
                {
                    string[] choices = options.Substring(2).Split('|');
                    result.Append((Convert.ToDecimal(found) == 1 ? choices[0] : choices[1]).Replace("{}", found.ToString()));
                }
                else result.Append(options != null && found is IFormattable formattable ? formattable.ToString(options, CultureInfo.CurrentCulture) : found?.ToString());
                i = end;
            }
            return result.ToString();
        }

        private static int ClosingBrace(string format, int open)
        {
            int depth = 0;
            for (int i = open; i < format.Length; i++)
            {
                if (format[i] == '{') depth++;
                else if (format[i] == '}' && --depth == 0) return i;
            }
            return -1;
        }
    }
}
