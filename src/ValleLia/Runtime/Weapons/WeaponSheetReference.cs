using Rentetor.Tools.References;
using UnityEngine;

namespace Rentetor.ValleLia.Weapons
{
    /// <summary>The weapon picked or shown by a screen.</summary>
    [CreateAssetMenu(fileName = "WeaponSheetReference", menuName = "ValleLia/Weapons/WeaponSheetReference")]
    public class WeaponSheetReference : Reference<WeaponSheet>
    { }
}
