using Rentetor.Tools.References;
using UnityEngine;

namespace Rentetor.ValleLia.Weapons
{
    /// <summary>The weapon system picked or shown by a screen.</summary>
    [CreateAssetMenu(fileName = "WeaponSystemReference", menuName = "ValleLia/Weapons/WeaponSystemReference")]
    public class WeaponSystemReference : Reference<WeaponSystem>
    { }
}
