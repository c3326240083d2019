// Stand-in for Unity Localization's SmartFormat extension points (not the real package): what a custom formatter sees of a placeholder.
using UnityEngine.Localization.SmartFormat.Core.Parsing;

namespace UnityEngine.Localization.SmartFormat.Core.Extensions
{
    /// <summary>A placeholder being formatted: its format part (after ':'), and where to write.</summary>
    public interface IFormattingInfo
    {
        Format Format { get; }
        void Write(string text);
    }
}

namespace UnityEngine.Localization.SmartFormat.Core.Parsing
{
    /// <summary>The format part of a placeholder, as written.</summary>
    public class Format
    {
        public Format(string rawText) => RawText = rawText;

        public string RawText { get; }
    }
}
