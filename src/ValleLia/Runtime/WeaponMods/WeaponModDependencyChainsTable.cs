using System.Collections.Generic;
using Rentetor.Tools;
using Rentetor.ValleLia.PlayerRun;
using Rentetor.ValleLia.Weapons;
using UnityEngine;

namespace Rentetor.ValleLia.WeaponMods
{
    /// <summary>
    /// The chains of mods that upgrade one another.
    /// </summary>
    [CreateAssetMenu(fileName = "WeaponModDependencyChainsTable", menuName = "ValleLia/WeaponMods/WeaponModDependencyChainsTable")]
    public class WeaponModDependencyChainsTable : RentetorScriptableObject
    {
        [SerializeField] private List<DependencyChain> _chains = new List<DependencyChain>();

        /// <summary>The first chain that holds the mod.</summary>
        public bool TryGetDependencyChain(WeaponModSheet mod, out DependencyChain chain)
        {
            chain = mod == null ? null : _chains.Find(c => c.Mods.Contains(mod));
            return chain != null;
        }

        /// <summary>The mod's level on a weapon of <paramref name="system"/>: its grade in its chain (1 for the first), 1 out of a chain; 0 for no mod.</summary>
        public int GetLevel(WeaponSystem system, WeaponModSheet mod)
        {
            return mod == null ? 0 : TryGetDependencyChain(mod, out DependencyChain chain) ? chain.Mods.IndexOf(mod) + 1 : 1;
        }

        /// <summary>Every chain that holds the mod.</summary>
        public PoolableList<DependencyChain> PoolAllDependencyChains(WeaponModSheet mod, out List<DependencyChain> chains)
        {
            PoolableList<DependencyChain> pool = PoolableList<DependencyChain>.Pool(out chains);
            if (mod != null)
            {
                chains.AddRange(_chains.FindAll(c => c.Mods.Contains(mod)));
            }

            return pool;
        }
    }
}
