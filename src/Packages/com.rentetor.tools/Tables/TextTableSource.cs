using Rentetor.Tools.Tables;
using System;

namespace Rentetor.Tools.Tables.Generic
{
    /// <summary>Where a text table's texts come from (the editor fills the table from it).</summary>
    [Serializable]
    public class TextTableSource<TKey, TTable> where TKey : UnityEngine.Object where TTable : AssetListTextTable<TKey>
    {
    }
}
