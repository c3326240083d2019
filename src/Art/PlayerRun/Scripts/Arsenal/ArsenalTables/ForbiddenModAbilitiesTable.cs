/*
 * Decides whether a weapon mod is forbidden for a given character and weapon, using rules set on
 * an asset. Invalid pools the mod's abilities for the weapon's system and rejects the mod if one
 * of them is on the duplicate list and the weapon already has it. It then pools the owner's
 * abilities from the party data and rejects the mod if any entry pairs one of those with one of
 * the mod's abilities.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using Rentetor.ValleLia.Abilities;
using Rentetor.ValleLia.WeaponMods;
using Rentetor.ValleLia.Weapons;
using Rentetor.ValleLia.Characters;

namespace Rentetor.ValleLia.PlayerRun.ArsenalMod
{
    [CreateAssetMenu(fileName = "ForbiddenModAbilitiesTable", menuName = "MetalSlug/PlayerRun/Arsenal/ForbiddenModAbilitiesTable")]
    public class ForbiddenModAbilitiesTable : RentetorScriptableObject
    {
        [SerializeField]
        private PartySaveData _party = null;
        [SerializeField]
        private AbilitiesTable _abilitiesTable = null;
        [SerializeField]
        private WeaponModAbilityTable _modAbilitiesTable = null;
        [SerializeField]
        private List<Entry> _entries;
        [SerializeField]
        private List<Ability> _duplicateAbilities;

        /// <summary>
        /// Returns true on the first match. The using blocks return the pooled lists even on that
        /// early return. With empty duplicate and entry lists it returns false.
        /// </summary>
        public bool Invalid(CharacterSheet owner, WeaponSheet weapon, WeaponModSheet mod)
        {
            using (_modAbilitiesTable.PoolAbilities(mod, weapon?.System, out List<Ability> modAbilities))
            {
                foreach (Ability ability in modAbilities)
                {
                    if (_duplicateAbilities.Contains(ability) && weapon.HasAbility(ability))
                        return true;
                }

                using (_party.PoolAbilities(_abilitiesTable, owner, out List<Ability> ownerAbilities))
                {
                    foreach (Entry entry in _entries)
                    {
                        if (entry.unit.ContainsAny(ownerAbilities) && entry.mod.ContainsAny(modAbilities))
                            return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// A rule that matches when the owner has any ability listed in unit and the mod has any
        /// ability listed in mod.
        /// </summary>
        [Serializable]
        private class Entry
        {
            public List<Ability> mod;
            public List<Ability> unit;
        }
    }
}
