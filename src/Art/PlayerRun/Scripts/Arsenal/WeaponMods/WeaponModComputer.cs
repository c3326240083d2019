/*
 * Edits the list of mod ids stored on a weapon's save data and resolves mods into their abilities.
 * Add, Replace and Remove work on mod UniqueIds and return without doing anything for a null mod.
 * TryGetSlotToReplaceBy picks which mod already on the weapon a new mod should replace. It checks
 * area-of-effect mods first, then the new mod's dependency chains. The FillAbilities overloads
 * turn ids into sheets through the mods table and then into abilities through the mod ability
 * table. They append ability objects or ability ids to the caller's list.
 */
using System.Collections.Generic;
using System.Linq;
using Rentetor.ValleLia.Abilities;
using Rentetor.ValleLia.StrategicMap;
using Rentetor.ValleLia.Weapons;
using Rentetor.ValleLia.WeaponMods;
using Rentetor.Tools;
using UnityEngine;
using Values;

namespace Rentetor.ValleLia.PlayerRun.ArsenalMod
{
    [CreateAssetMenu(fileName = "WeaponModComputer", menuName = "MetalSlug/PlayerRun/WeaponMods/WeaponModComputer")]
    public class WeaponModComputer : RentetorScriptableObject
    {
        [SerializeField]
        private WeaponModsTable _modsTable = null;
        [SerializeField]
        private WeaponModAbilityTable _modAbilitiesTable = null;
        [SerializeField]
        private WeaponModDependencyChainsTable _modDependencyChains = null;
        [SerializeField]
        private WeaponModAoeOverrideTable _aoeOverrideTable = null;

        internal void AddMod(PartySaveData.WeaponData weaponData, WeaponModSheet mod)
        {
            if (mod.IsNull())
                return;
            // Appends without a duplicate check, so the same mod id can be stored on a weapon more
            // than once.
            weaponData.mods.Add(mod.UniqueId);
        }

        internal bool TryGetSlotToReplaceBy(PartySaveData.WeaponData weaponData, WeaponModSheet modToAdd, out WeaponModSheet modToReplace)
        {
            modToReplace = null;

            if (modToAdd.IsNull())
                return false;

            // The area-of-effect rule takes priority: if both rules match, the area-of-effect mod
            // is the one that gets replaced.
            if (TryGetAoeToReplaceBy(weaponData, modToAdd, out modToReplace))
                return true;

            using (_modDependencyChains.PoolAllDependencyChains(modToAdd, out var chains))
            {
                List<string> weaponMods = weaponData.mods;
                // Walks the chains in pooled order and each chain's mods in order. The first mod
                // already on the weapon is the one returned. For example, if a chain lists mods A,
                // B, C and the weapon holds C and B, then B is returned.
                foreach (DependencyChain chain in chains)
                {
                    foreach (WeaponModSheet mod in chain.Mods)
                    {
                        if (weaponMods.Contains(mod.UniqueId))
                        {
                            modToReplace = mod;
                            return true;
                        }
                    }
                }
                return false;
            }
        }

        internal void ReplaceMod(PartySaveData.WeaponData weaponData, WeaponModSheet modToReplace, WeaponModSheet modToAdd)
        {
            if (modToAdd.IsNull())
                return;
            int index = weaponData.mods.IndexOf(modToReplace.UniqueId);
            // Writes into the same index, so the new mod keeps the old mod's position in the list.
            weaponData.mods[index] = modToAdd.UniqueId;
        }

        internal void Remove(PartySaveData.WeaponData weaponData, WeaponModSheet modToRemove)
        {
            if (modToRemove.IsNull())
                return;
            // List.Remove drops only the first matching id, so a duplicated mod keeps its other
            // copies.
            weaponData.mods.Remove(modToRemove.UniqueId);
        }

        /// <summary>
        /// Resolves the abilities into a pooled temporary list and then appends their UniqueIds.
        /// The caller's list is never cleared.
        /// </summary>
        internal void FillAbilities(List<string> mods, WeaponSystem system, List<string> modsAbilities)
        {
            using (PoolableList<Ability>.Pool(out List<Ability> modsAbilitiesTemp))
            {
                FillAbilities(mods, system, modsAbilitiesTemp);
                foreach (Ability ability in modsAbilitiesTemp)
                {
                    modsAbilities.Add(ability.UniqueId);
                }
            }
        }

        internal void FillAbilities(List<WeaponModSheet> mods, WeaponSystem system, List<string> modsAbilities)
        {
            using (PoolableList<Ability>.Pool(out List<Ability> modsAbilitiesTemp))
            {
                FillAbilities(mods, system, modsAbilitiesTemp);
                foreach (Ability ability in modsAbilitiesTemp)
                {
                    modsAbilities.Add(ability.UniqueId);
                }
            }
        }

        internal void FillAbilities(List<string> mods, WeaponSystem system, List<Ability> modsAbilities)
        {
            using (PoolableList<WeaponModSheet>.Pool(out List<WeaponModSheet> modsTemp))
            {
                // Ids are converted to mod sheets through the mods table before the ability
                // lookup.
                _modsTable.FillById(mods, modsTemp);
                FillAbilities(modsTemp, system, modsAbilities);
            }
        }

        internal void FillAbilities(List<WeaponModSheet> mods, WeaponSystem system, List<Ability> modsAbilities)
        {
            _modAbilitiesTable.FillAbilities(mods, system, modsAbilities);
        }

        internal void FillAbilities(WeaponModSheet mod, WeaponSystem system, List<Ability> modsAbilities)
        {
            _modAbilitiesTable.FillAbilities(mod, system, modsAbilities);
        }

        private bool TryGetAoeToReplaceBy(PartySaveData.WeaponData weaponData, WeaponModSheet modToAdd, out WeaponModSheet modToReplace)
        {
            modToReplace = null;

            //If mod is not an aoe then it can't replace an aoe
            if (!_aoeOverrideTable.TryGet(modToAdd, out var _, out var _))
                return false;

            WeaponModSheet modTemp = default;
            // Returns the first mod on the weapon that has an area-of-effect override. Ids that do
            // not resolve to a mod are skipped.
            foreach (var modId in weaponData.mods)
            {
                if (_modsTable.TryGetWeaponMod(modId, out modTemp) && //Fetch all mods on weapon
                    _aoeOverrideTable.TryGet(modTemp, out var _, out var _) && //Try get aoe
                    _modsTable.TryGetWeaponMod(modId, out modToReplace)) //Check if we can replace
                    return true;
            }

            return false;
        }



    }

}
