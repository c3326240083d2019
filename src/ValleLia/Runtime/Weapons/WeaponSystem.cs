using UnityEngine;

namespace Rentetor.ValleLia.Weapons
{
    /// <summary>
    /// A family of weapons (pistols, shotguns...): slots, masteries and mods are given by system.
    /// </summary>
    [CreateAssetMenu(fileName = "WeaponSystem", menuName = "ValleLia/Weapons/WeaponSystem")]
    public class WeaponSystem : RentetorScriptableObject
    {
        public string UniqueId => name;

        public override string ToString() => UniqueId;
    }
}
