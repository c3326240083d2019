// Stand-in for Unity Localization's Smart Format (not the real package): fills {0}, {name} and {name.Member}[:format] placeholders from arguments and variables.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine.Localization.SmartFormat.Core.Extensions;
using UnityEngine.Localization.SmartFormat.Core.Parsing;
using UnityEngine.Localization.SmartFormat.PersistentVariables;

namespace UnityEngine.Localization.SmartFormat
{
    public class SmartFormatter
    {
        private sealed class FormattingInfo : IFormattingInfo, ISelectorInfo
        {
            public readonly StringBuilder Output = new StringBuilder();
            public object CurrentValue { get; set; }
            public Format Format { get; set; }
            public string SelectorText { get; set; }
            public void Write(string text) => Output.Append(text);
        }

        private static readonly Regex s_Placeholder = new Regex(@"\{\{|\}\}|\{([^{}:]*)(?::([^{}]*))?\}");

        public List<IFormatter> FormatterExtensions { get; } = new List<IFormatter>();

        public void AddExtensions(params IFormatter[] formatters) => FormatterExtensions.AddRange(formatters);

        public string Format(string format, params object[] args) => Format(format, null, args);

        /// <summary>Formats with the given local variables (looked up by name) and arguments ({0}, or members of the first).</summary>
        public string Format(string format, IDictionary<string, IVariable> variables, IList<object> args)
        {
            if (string.IsNullOrEmpty(format)) return format ?? string.Empty;
            return s_Placeholder.Replace(format, match =>
            {
                if (match.Value == "{{") return "{";
                if (match.Value == "}}") return "}";
                var info = new FormattingInfo { SelectorText = match.Groups[1].Value };
                if (!TryEvaluate(info, variables, args, out object value)) return match.Value;
                info.CurrentValue = value;
                info.Format = match.Groups[2].Success ? new Format(match.Groups[2].Value) : null;
                foreach (IFormatter formatter in FormatterExtensions)
                    if (formatter.TryEvaluateFormat(info)) return info.Output.ToString();
                return value is IFormattable formattable && info.Format != null
                    ? formattable.ToString(info.Format.RawText, CultureInfo.CurrentCulture)
                    : value?.ToString() ?? string.Empty;
            });
        }

        private static bool TryEvaluate(FormattingInfo info, IDictionary<string, IVariable> variables, IList<object> args, out object value)
        {
            string[] selectors = info.SelectorText.Trim().Split('.');
            string first = selectors[0];
            int start = 1;
            if (int.TryParse(first, NumberStyles.None, CultureInfo.InvariantCulture, out int index))
            {
                value = args != null && index < args.Count ? args[index] : null;
                if (value == null && (args == null || index >= args.Count)) return false;
            }
            else if (variables != null && variables.TryGetValue(first, out IVariable variable))
            {
                value = variable;
            }
            else if (args != null && args.Count > 0)
            {
                value = args[0];
                start = first.Length == 0 ? 1 : 0;
            }
            else
            {
                value = null;
                return false;
            }
            for (int i = start; i < selectors.Length; i++)
            {
                if (value is IVariable v) value = v.GetSourceValue(info);
                if (value == null || !TryGetMember(value, selectors[i], out value)) return false;
            }
            if (value is IVariable last) value = last.GetSourceValue(info);
            return true;
        }

        private static bool TryGetMember(object source, string member, out object value)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public;
            PropertyInfo property = source.GetType().GetProperty(member, flags);
            if (property != null && property.GetIndexParameters().Length == 0) { value = property.GetValue(source); return true; }
            FieldInfo field = source.GetType().GetField(member, flags);
            value = field?.GetValue(source);
            return field != null;
        }
    }

    public static class Smart
    {
        public static SmartFormatter Default { get; set; } = new SmartFormatter();

        public static string Format(string format, params object[] args) => Default.Format(format, args);
    }
}
