using UnityEngine.Localization.SmartFormat.Core.Extensions;

namespace Rentetor.Tools.Localization
{
    /// <summary>A value that writes itself into a localized text, as its placeholder's format asks (e.g. {weapon:owner}).</summary>
    public interface ILocalizable
    {
        void WriteLocalization(IFormattingInfo formattingInfo);
    }
}
