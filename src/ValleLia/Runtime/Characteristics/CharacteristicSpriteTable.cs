using Rentetor.Tools.Tables.Generic;
using UnityEngine;

namespace Rentetor.ValleLia.Characteristics
{
    /// <summary>The icon of each characteristic.</summary>
    [CreateAssetMenu(fileName = "CharacteristicSpriteTable", menuName = "ValleLia/Characteristics/CharacteristicSpriteTable")]
    public class CharacteristicSpriteTable : IdValueTable<Characteristic, Sprite>
    { }
}
