using UnityEngine;
using Values;

namespace Rentetor.ValleLia.Weapons
{
    /// <summary>A list of weapon systems (those a character can use, those unlocked...).</summary>
    [CreateAssetMenu(fileName = "WeaponSystemList", menuName = "ValleLia/Weapons/WeaponSystemList")]
    public class WeaponSystemList : ListValue<WeaponSystem>
    { }
}
