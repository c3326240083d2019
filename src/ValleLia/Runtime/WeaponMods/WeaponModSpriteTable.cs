using Rentetor.Tools.Tables.Generic;
using UnityEngine;

namespace Rentetor.ValleLia.WeaponMods
{
    /// <summary>Each mod's icon (art: none in this project, so no mod has one).</summary>
    [CreateAssetMenu(fileName = "WeaponModSpriteTable", menuName = "ValleLia/WeaponMods/WeaponModSpriteTable")]
    public class WeaponModSpriteTable : IdValueTable<WeaponModSheet, Sprite>
    { }
}
