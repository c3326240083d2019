/*
 * Builds the mod chains shown for each weapon system. A system's mods are gathered from the
 * distribution tables and the AoE table, then grouped: mods in a dependency chain become one
 * context per chain, and the other mods become single contexts. AoE mods are set aside to form one
 * combined AoE chain and single entries placed last. Each context is marked locked or priced from
 * the macro data, and each returned pool handle keeps its list until the caller disposes it.
 */
using Rentetor.ValleLia.PlayerRun.UI;
using Rentetor.ValleLia.WeaponMods;
using Rentetor.ValleLia.Weapons;
using Rentetor.Tools;
using System.Collections.Generic;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun
{
    using ArsenalMod;

    public class FillWeaponModChains : RentetorScriptableObject
    {
        [Header("Chain Data by System")]
        [SerializeField] private WeaponModDependencyChainsTable _dependencyChains = default;
        [SerializeField] private WeaponModAoeOverrideTable _aoeMods = default;
        [SerializeField] private List<WeaponSystemModDistributionTable> _systemDistributions = default;
        [SerializeField] private bool _includeAoeChain = true;
        [SerializeField] private bool _onlyIfMoreThanOne = true;

        [Header("Unlock Data")]
        [SerializeField] private MacroData _macro = default;

        /// <summary>
        /// Each distribution table appends its systems in list order into one pooled list.
        /// </summary>
        public PoolableList<WeaponSystem> PoolSystems(out List<WeaponSystem> systems)
        {
            var result = PoolableList<WeaponSystem>.Pool(out systems);
            foreach (var distribution in _systemDistributions)
            {
                distribution.FillSystems(systems);
            }
            return result;
        }
        public PoolableList<ModChainContext> PoolChains(out List<ModChainContext> chains)
        {
            // The systems list is released when this block ends, and each per-system list is
            // released after its contexts are copied, so only the contexts remain in chains.
            using (PoolSystems(out var systems))
            {
                var result = PoolableList<ModChainContext>.Pool(out chains);
                foreach (var system in systems)
                {
                    using var localChain = PoolChains(system, out var localList);
                    chains.AddRange(localList);
                }
                return result;
            }
        }
        public PoolableList<ModChainContext> PoolChains(WeaponSystem system, out List<ModChainContext> chains)
        {
            using var _ = PoolMods(system, out var mods);
            using var chainPool = PoolableList<DependencyChain>.Pool(out var poolHandledChains);
            using var poolAoes = PoolableList<WeaponModSheet>.Pool(out var aoes);

            var result = PoolableList<ModChainContext>.Pool(out chains);
            foreach (var mod in mods)
            {
                // Mods the AoE table marks as AoE are skipped, and mods with an AoE level for this
                // system are kept for the AoE entries instead of the dependency chains.
                if (_aoeMods.IsAoe(mod)) continue;
                if (_aoeMods.TryGetLevel(system, mod, out var _))
                {
                    aoes.Add(mod);
                    continue;
                }

                if (!_dependencyChains.TryGetDependencyChain(mod, out var chain))
                {
                    chains.Add(Pool(system, mod));
                    continue;
                }

                // Several mods can belong to one dependency chain; the handled list makes each
                // chain produce a single context.
                if (poolHandledChains.Contains(chain)) continue;
                chains.Add(Pool(system, chain));
                poolHandledChains.Add(chain);
            }

            // Order matters. AoE mods are sorted by the system's comparison and the combined AoE
            // chain is added. All chains are then sorted by mod count, largest first, and the
            // single AoE entries are appended after the sort so they end the list. For example,
            // sizes 1, 3 and an AoE chain of 2 become 3, 2, 1, then one entry per AoE mod.
            aoes.Sort(_aoeMods.GetComparison(system));
            SetupAoeChain(system, chains, aoes);
            SortChainsBySize(chains);
            SetupAoeAtomicChains(system, chains, aoes);

            return result;
        }

        private PoolableList<WeaponModSheet> PoolMods(WeaponSystem system, out List<WeaponModSheet> mods)
        {
            var result = PoolableList<WeaponModSheet>.Pool(out mods);
            // A null system yields an empty list.
            if (system.IsNull()) return result;

            foreach (var distribution in _systemDistributions)
            {
                if (!distribution.TryGetValue(system, out var systemMods)) continue;
                mods.AddRangeNotNullNoDuplicate(systemMods.Table.Keys);
            }

            _aoeMods.Fill(system, mods);
            return result;
        }

        private void SetupAoeChain(WeaponSystem system, List<ModChainContext> chains, List<WeaponModSheet> aoes)
        {
            if (!_includeAoeChain) return;
            ModChainContext aoeChain = null;
            using var _ = PoolableHashSet<string>.Pool(out var poolHandledAoes);
            foreach (var aoe in aoes)
            {
                if (!_aoeMods.TryGetAoe(system, aoe, out var aoeMod)) continue;
                // Several mods can lead to the same AoE mod; the set of unique ids keeps only the
                // first of each.
                if (!poolHandledAoes.Add(aoeMod.UniqueId)) continue;

                if (aoeChain == null)
                {
                    // The first distinct AoE mod starts the chain, set up with locked true and
                    // price 0 rather than through Set.
                    aoeChain = ModChainContext.Pool(aoeMod);
                    aoeChain.SetUp(system, true, 0);
                    continue;
                }
                aoeChain.Add(aoeMod);
            }
            if (aoeChain == null) return;

            // With _onlyIfMoreThanOne set and a single distinct AoE mod, the chain goes back to
            // the pool instead of being listed.
            if (_onlyIfMoreThanOne && poolHandledAoes.Count <= 1)
            {
                StaticPooler.Free(aoeChain);
                return;
            }

            chains.Add(aoeChain);
        }
        private void SortChainsBySize(List<ModChainContext> chains)
        {
            chains.Sort((a, b) => b.Mods.Count.CompareTo(a.Mods.Count));
        }
        private void SetupAoeAtomicChains(WeaponSystem system, List<ModChainContext> chains, List<WeaponModSheet> aoes)
        {
            foreach (var aoe in aoes)
            {
                var context = Pool(system, aoe);
                chains.Add(context);

            }
        }

        private ModChainContext Pool(WeaponSystem system, WeaponModSheet mod)
        {
            var context = ModChainContext.Pool(mod);
            Set(context, system, mod);
            return context;
        }
        private ModChainContext Pool(WeaponSystem system, DependencyChain chain)
        {
            var context = ModChainContext.Pool(chain);

            // only the first mod of the chain is used as base
            Set(context, system, chain.Mods.SafeGet());
            return context;
        }

        private void Set(ModChainContext context, WeaponSystem system, WeaponModSheet mod)
        {
            // locked is the inverse of the price lookup, and the price passed on is whatever that
            // lookup wrote.
            bool locked = !_macro.TryGetPrice(system, mod, out int price);
            context.SetUp(system, locked, price);
        }
    }
}
