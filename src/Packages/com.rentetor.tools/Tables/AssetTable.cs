namespace Rentetor.Tools.Tables.Generic
{
    /// <summary>A table mapping assets to other assets (a character to its tutorial popup...).</summary>
    public abstract class AssetTable<TKey, TValue> : IdValueTable<TKey, TValue> where TKey : UnityEngine.Object where TValue : UnityEngine.Object
    {
    }
}
