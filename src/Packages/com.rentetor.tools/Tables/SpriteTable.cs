using UnityEngine;

namespace Rentetor.Tools.Tables.Generic
{
    /// <summary>A sprite for each asset of a kind (a condition's icon...).</summary>
    public abstract class SpriteTable<TKey> : IdValueTable<TKey, Sprite> where TKey : Object
    {
    }
}
