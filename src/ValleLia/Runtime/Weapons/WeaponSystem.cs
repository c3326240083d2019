using UnityEngine;

namespace Rentetor.ValleLia.Weapons
{
    /// <summary>
    /// A family of weapons (pistols, shotguns...): slots, masteries and mods are given by system.
    /// </summary>
    [CreateAssetMenu(fileName = "WeaponSystem", menuName = "ValleLia/Weapons/WeaponSystem")]
    public class WeaponSystem : RentetorScriptableObject
    {
        [Tooltip("The suffix of the animations of a unit attacked with the system's weapons (\"_Fire\"...)")]
        [SerializeField] private string _attackerWeaponAnimationSuffix;

        public string UniqueId => name;
        public string DisplayName => name;
        public string AttackerWeaponAnimationSuffix => _attackerWeaponAnimationSuffix;

        public override string ToString() => UniqueId;
    }
}
