/*
 * For a weapon system, takes a pooled list of mod chain contexts from _weaponModDistribution and
 * hands the same list to the chain list, its controller and its selector.
 */
using System.Collections.Generic;
using Rentetor.ValleLia.Weapons;
using Rentetor.ValleLia.Weapons.UI;
using UnityEngine;
using Values;

namespace Rentetor.ValleLia.PlayerRun.UI
{
    internal class FillMacroModsList : WeaponSystemUiElement
    {
        [SerializeField]
        private FillWeaponModChains _weaponModDistribution;

        [SerializeField]
        private ModChainList _list;
        [SerializeField]
        private ModChainContextListController _listController;
        [SerializeField]
        private ModChainContextSelector _listSelector;

        protected override void SetUp(WeaponSystem system)
        {
            // The disposable from PoolChains ends at the block's close, so the three targets
            // receive the list only while it is held.
            using(_weaponModDistribution.PoolChains(system, out List<ModChainContext> chains)) {
                SetList(chains);
            }
        }

        private void SetList(List<ModChainContext> chains)
        {
            _list.SafeSynchronize(chains);
            // Controller and selector are optional; either may be left unassigned.
            _listController?.Safe()?.OverrideItems(chains);
            _listSelector?.Safe()?.OverrideItems(chains);
        }
    }
    
}
