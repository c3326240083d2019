using UnityEngine.Localization.SmartFormat;
using UnityEngine.Localization.SmartFormat.Core.Extensions;

namespace Rentetor.Tools.Localization
{
    public static class FormattingInfoExtensions
    {
        /// <summary>Writes <paramref name="value"/> formatted by <paramref name="format"/> (e.g. "{DisplayName}"); nothing for a null value.</summary>
        public static void WriteFormat(this IFormattingInfo formattingInfo, object value, string format)
        {
            if (value != null)
            {
                formattingInfo.Write(Smart.Format(format, value));
            }
        }
    }
}
