using Rentetor.Tools.Tables.Generic;
using UnityEngine;

namespace Rentetor.ValleLia.Weapons
{
    /// <summary>The icon of each weapon system.</summary>
    [CreateAssetMenu(fileName = "WeaponSystemSpriteTable", menuName = "ValleLia/Weapons/WeaponSystemSpriteTable")]
    public class WeaponSystemSpriteTable : IdValueTable<WeaponSystem, Sprite>
    { }
}
