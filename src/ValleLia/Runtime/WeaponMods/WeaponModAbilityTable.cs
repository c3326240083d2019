using System;
using System.Collections.Generic;
using Rentetor.Tools;
using Rentetor.ValleLia.Abilities;
using Rentetor.ValleLia.Weapons;
using UnityEngine;

namespace Rentetor.ValleLia.WeaponMods
{
    /// <summary>
    /// The abilities each mod gives to a weapon, by weapon system (an entry with no system is for any).
    /// </summary>
    [CreateAssetMenu(fileName = "WeaponModAbilityTable", menuName = "ValleLia/WeaponMods/WeaponModAbilityTable")]
    public class WeaponModAbilityTable : RentetorScriptableObject
    {
        [Serializable]
        public class Entry
        {
            public WeaponModSheet mod;
            public WeaponSystem system;
            public List<Ability> abilities = new List<Ability>();
        }

        [SerializeField] private List<Entry> _entries = new List<Entry>();

        public void FillAbilities(WeaponModSheet mod, WeaponSystem system, List<Ability> abilities)
        {
            foreach (Entry entry in _entries)
            {
                if (mod != null && entry.mod == mod && (entry.system == null || entry.system == system))
                {
                    abilities.AddRange(entry.abilities.FindAll(a => a != null));
                }
            }
        }

        /// <summary>A pooled list of the abilities the mod gives on a weapon of <paramref name="system"/>.</summary>
        public PoolableList<Ability> PoolAbilities(WeaponModSheet mod, WeaponSystem system, out List<Ability> abilities)
        {
            PoolableList<Ability> pool = PoolableList<Ability>.Pool(out abilities);
            FillAbilities(mod, system, abilities);
            return pool;
        }

        public void FillAbilities(List<WeaponModSheet> mods, WeaponSystem system, List<Ability> abilities)
        {
            foreach (WeaponModSheet mod in mods)
            {
                FillAbilities(mod, system, abilities);
            }
        }
    }
}
