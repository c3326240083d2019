using UnityEngine;
using Values;

namespace Rentetor.ValleLia.Weapons
{
    /// <summary>A list of weapons (a system's weapons for sale in the armory...).</summary>
    [CreateAssetMenu(fileName = "WeaponSheetList", menuName = "ValleLia/Weapons/WeaponSheetList")]
    public class WeaponSheetList : ListValue<WeaponSheet>
    { }
}
