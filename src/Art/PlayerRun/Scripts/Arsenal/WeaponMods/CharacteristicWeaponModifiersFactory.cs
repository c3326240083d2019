/*
 * Asset that groups three configured references: the weapon mod computer and two ability modifier
 * tables. Each is exposed through a read-only property, so callers reach all three through this
 * one asset.
 */
using Rentetor.ValleLia.Characters;
using Rentetor.ValleLia.TacticMap.Weapons;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.ArsenalMod
{
    [CreateAssetMenu(fileName = "CharacteristicWeaponModifiersFactory", menuName = "MetalSlug/PlayerRun/Weapons/CharacteristicWeaponModifiersFactory")]
    public class CharacteristicWeaponModifiersFactory : RentetorScriptableObject
    {
        [SerializeField]
        private WeaponModComputer _weaponModComputer = null;
        [SerializeField]
        private AbilityModifiersTable _abilityModifiersTable = null;
        [SerializeField]
        private AbilityWeaponModifiersTable _abilityWeaponModifiersTable = null;

        public WeaponModComputer WeaponModComputer => _weaponModComputer;
        public AbilityModifiersTable AbilityModifiersTable => _abilityModifiersTable;
        public AbilityWeaponModifiersTable WeaponModifiersTable => _abilityWeaponModifiersTable;
    }

}
