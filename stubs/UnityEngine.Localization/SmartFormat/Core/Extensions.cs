// Stand-in for Unity Localization's SmartFormat extension points (not the real package): what a custom formatter sees of a placeholder.
using UnityEngine.Localization.SmartFormat.Core.Parsing;

namespace UnityEngine.Localization.SmartFormat.Core.Extensions
{
    /// <summary>The selector of a placeholder being evaluated (e.g. "name" in {name.Length}).</summary>
    public interface ISelectorInfo
    {
        string SelectorText { get; }
    }

    /// <summary>A placeholder being formatted: its value, its format part (after ':'), and where to write.</summary>
    public interface IFormattingInfo
    {
        object CurrentValue { get; }
        Format Format { get; }
        void Write(string text);
    }

    /// <summary>A formatter added to the SmartFormatter: it writes a placeholder's value when it can.</summary>
    public interface IFormatter
    {
        bool TryEvaluateFormat(IFormattingInfo formattingInfo);
    }
}

namespace UnityEngine.Localization.SmartFormat.Core.Parsing
{
    /// <summary>The format part of a placeholder, as written.</summary>
    public class Format
    {
        public Format(string rawText) => RawText = rawText;

        public string RawText { get; }

        public override string ToString() => RawText;
    }
}
