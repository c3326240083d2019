using Rentetor.Tools.Tables.Generic;
using Rentetor.Tools.Localization;

namespace Rentetor.Tools.Tables
{
    /// <summary>A localized text for each asset of a list (a condition's name, a sequence's description...).</summary>
    public abstract class AssetListTextTable<TKey> : IdValueTable<TKey, LocalizedStringHandler> where TKey : UnityEngine.Object
    {
    }
}
