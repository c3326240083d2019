// Stand-in for Unity Localization's Smart Format (not the real package): fills {0}, {Member} and {0.Member.Sub}[:format] placeholders from the arguments.
using System;
using System.Globalization;
using System.Reflection;
using System.Text.RegularExpressions;

namespace UnityEngine.Localization.SmartFormat
{
    public static class Smart
    {
        private static readonly Regex s_Placeholder = new Regex(@"\{\{|\}\}|\{([^{}:]*)(?::([^{}]*))?\}");

        /// <summary>A placeholder names an argument by index, or members of the first argument; one that can't be filled is left as written.</summary>
        public static string Format(string format, params object[] args)
        {
            if (string.IsNullOrEmpty(format)) return format ?? string.Empty;
            return s_Placeholder.Replace(format, match =>
            {
                if (match.Value == "{{" || match.Value == "}}") return match.Value.Substring(1);
                if (!TryEvaluate(match.Groups[1].Value.Trim().Split('.'), args, out object value)) return match.Value;
                // Unity's formatters such as plural or choice are absent here: the part after ':'
                // goes only to IFormattable.ToString.
                return value is IFormattable formattable && match.Groups[2].Success
                    ? formattable.ToString(match.Groups[2].Value, CultureInfo.CurrentCulture)
                    : value?.ToString() ?? string.Empty;
            });
        }

        private static bool TryEvaluate(string[] selectors, object[] args, out object value)
        {
            value = null;
            if (args == null || args.Length == 0) return false;
            int start = 0;
            if (int.TryParse(selectors[0], NumberStyles.None, CultureInfo.InvariantCulture, out int index))
            {
                if (index >= args.Length) return false;
                value = args[index];
                start = 1;
            }
            else
            {
                value = args[0];
                if (selectors[0].Length == 0) start = 1;
            }
            for (int i = start; i < selectors.Length; i++)
            {
                if (value == null) return false;
                const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public;
                // Unlike Unity's sources, parameterless methods and dictionary keys are not read
                // here, only public properties and fields.
                PropertyInfo property = value.GetType().GetProperty(selectors[i], flags);
                FieldInfo field = property == null ? value.GetType().GetField(selectors[i], flags) : null;
                if (property == null && field == null) return false;
                value = property != null ? property.GetValue(value) : field.GetValue(value);
            }
            return true;
        }
    }
}
