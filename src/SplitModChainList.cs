/*
 * An int target whose value selects a subset of the mod chains in _source. The list is rebuilt
 * when the source changes or the value is set. Filter keeps chains whose level matches the value
 * and, when an AoE table is set, splits them by AoE. The result is pushed to the list, its
 * controller and its selector.
 */
using System;
using System.Collections.Generic;
using Rentetor.ValleLia.Weapons;
using Rentetor.ValleLia.WeaponMods;
using Rentetor.ValleLia.Weapons.UI;
using Rentetor.Tools;
using Rentetor.Tools.Extensions;
using Rentetor.Tools.ValueTarget;
using UnityEngine;
using Values;

namespace Rentetor.ValleLia.PlayerRun.UI
{
    internal class SplitModChainList : IntTarget
    {
        [SerializeField]
        private ModChainList _source;
        [SerializeField]
        private WeaponModDependencyChainsTable _dependencies;
        [SerializeField]
        private WeaponModAoeOverrideTable _aoeMods;

        [SerializeField]
        private bool _onlyAoE;
        
        [SerializeField]
        private ModChainList _list;
        [SerializeField]
        private ModChainContextListController _listController;
        [SerializeField]
        private ModChainContextSelector _listSelector;

        private Action _onSourceChangeCallback;
        private Action OnSourceChangeCallback => _onSourceChangeCallback ??= OnSourceChange;

        protected override void AdditionalRegister(bool toggle)
        {
            base.AdditionalRegister(toggle);
            // Source changes trigger a rebuild for as long as the target is registered.
            _source.Listen(this, OnSourceChangeCallback, toggle);
        }

        /// <summary>
        /// The new value is not read here; Filter takes the condition from _valueRef.
        /// </summary>
        protected override void UpdateTarget(int value) {
            OnSourceChange();
        }

        protected void SplitList(List<ModChainContext> chains) {
            using(PoolableList<ModChainContext>.Pool(out var filtered)) {
                foreach(var chain in chains) {
                    if(Filter(chain)) {
                        filtered.Add(chain);
                    }
                }
                
                Sort(filtered);
                SetList(filtered);
            }
        }

        private bool Filter(ModChainContext context)
        {
            // A condition of 0 or less turns off level filtering. A condition of 2 keeps only
            // chains whose GetValue is 2.
            int condition = _valueRef;
            if (condition > 0 && condition != GetValue(context)) {
                return false;
            }

            // Without an AoE table, every chain that passes the level test is kept and _onlyAoE
            // has no effect.
            if (_aoeMods.IsNull()) {
                return true;
            }
            
            var mod = context.Mods.First();
            // Only the chain's first mod decides. The chain counts as AoE when that mod is not
            // reported by IsAoe but has an entry in the table. _onlyAoE true keeps those chains;
            // false keeps all others.
            bool isAoE = !_aoeMods.IsAoe(mod.Mod) && _aoeMods.TryGet(mod.Mod, out _, out _);
            return _onlyAoE == isAoE;
        }

        private void Sort(List<ModChainContext> chains) { }

        private void OnSourceChange()
        {
            var chains = _source.SafeGetValue();
            SplitList(chains);
        }

        private void SetList(List<ModChainContext> chains)
        {
            _list.SafeSynchronize(chains);
            _listController?.Safe()?.OverrideItems(chains);
            _listSelector?.Safe()?.OverrideItems(chains);
        }

        private int GetValue(ModChainContext context)
        {
            // When _dependencies is set, the level is always the rarity. Otherwise it is the chain
            // length, so a 3-mod chain matches condition 3.
            if (TryGetRarityLevel(context, out int rarity)) {
                return rarity;
            }
            return context.Mods.Count;
        }

        private bool TryGetRarityLevel(ModChainContext context, out int rarity)
        {
            rarity = 0;
            if (_dependencies.IsNull()) {
                return false;
            }
            
            var mod = context.Mods.First();
            // The system comes from the first mod's weapon and is null when that weapon is
            // missing; the level is still returned as found.
            rarity = _dependencies.GetLevel(mod.Weapon.Safe()?.System, mod.Mod);
            return true;
        }
    }
}
