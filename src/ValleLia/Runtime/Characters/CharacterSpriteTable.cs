using Rentetor.Tools.Tables.Generic;
using UnityEngine;
using UnityEngine.AddressableAssets;

namespace Rentetor.ValleLia.Characters
{
    /// <summary>A sprite of each character (its portrait...), loaded on demand.</summary>
    [CreateAssetMenu(fileName = "CharacterSpriteTable", menuName = "ValleLia/Characters/CharacterSpriteTable")]
    public class CharacterSpriteTable : IdValueTable<CharacterSheet, AssetReferenceAtlasedSprite>
    { }
}
