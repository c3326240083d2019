using Rentetor.Tools.Localization;
using Rentetor.Tools.Tables.Generic;

namespace Rentetor.Tools.Tables
{
    /// <summary>A localized text for each key (a dialog's title...).</summary>
    public abstract class TextTable<TKey> : IdValueTable<TKey, LocalizedStringHandler> where TKey : UnityEngine.Object
    {
    }
}
