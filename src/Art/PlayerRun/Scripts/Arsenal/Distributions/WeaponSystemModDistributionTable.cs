/*
 * Asset that maps each weapon system to its mod distribution. Other code can look up one system's
 * distribution or list every system that has an entry, either as a pooled list or by appending to
 * its own list.
 */
using System;
using System.Collections.Generic;
using Rentetor.ValleLia.Weapons;
using Rentetor.ValleLia.WeaponMods;
using Rentetor.Tools;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.ArsenalMod
{
    [Serializable]
    public class WeaponSystemModDistributionPair : Pair<WeaponSystem, WeaponModDistribution> { }

    [Serializable]
    public class WeaponSystemModDistribution : SerializedDictionary<WeaponSystem, WeaponModDistribution, WeaponSystemModDistributionPair> { }

    [CreateAssetMenu(fileName = "WeaponSystemModDistributionTable", menuName = "MetalSlug/PlayerRun/Arsenal/WeaponSystemModDistributionTable")]
    public class WeaponSystemModDistributionTable : RentetorScriptableObject
    {
        [SerializeField]
        private WeaponSystemModDistribution _weaponModDistribution = null;

        public bool TryGetValue(WeaponSystem system, out WeaponModDistribution distribution)
        {
            // Returns false and a null distribution when the system has no entry, following the
            // usual TryGetValue pattern.
            return _weaponModDistribution.TryGetValue(system, out distribution);
        }

        /// <summary>
        /// The returned handle owns the pooled list, so callers should keep it in a using block, as
        /// the other Pool calls in this code are.
        /// </summary>
        public PoolableList<WeaponSystem> PoolSystems(out List<WeaponSystem> systems)
        {
            return _weaponModDistribution.Keys.Pool(out systems);
        }

        public void FillSystems(List<WeaponSystem> systems)
        {
            // Appends to the caller's list without clearing it first, so any systems already in it
            // stay there.
            systems.AddRangeNotNullNoDuplicate(_weaponModDistribution.Keys);
        }
    }
}
