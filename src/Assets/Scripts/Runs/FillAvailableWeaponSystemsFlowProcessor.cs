/*
 * Refreshes a weapon system list after a flow. A pooled list is filled from the macro data with
 * the systems usable by package, and that list is synchronized into the weapon system list.
 */
using Rentetor.ValleLia.Weapons;
using Rentetor.ValleLia.Weapons.UI;
using System.Collections;
using UnityEngine;
using Rentetor.Tools;
using Rentetor.Tools.FSM;
using Values;
using System.Collections.Generic;

namespace Rentetor.ValleLia.PlayerRun
{
    internal class FillAvailableWeaponSystemsFlowProcessor : FlowPostProcessor
    {
        [SerializeField] private MacroData _macro;
        [SerializeField] private WeaponSystemList _list;

        protected override bool PostProcess(out IEnumerator postProcess)
        {
            postProcess = PostProcess();
            return true;
        }

        private IEnumerator PostProcess()
        {
            // The pooled list is released at the end of the using block, so the synchronization
            // takes place inside the block.
            using (PoolableList<WeaponSystem>.Pool(out List<WeaponSystem> available))
            {
                _macro.FillCanUseSystemByPackage(available, true, true);
                _list.SafeSynchronize(available);
            }

            yield break;
        }
    }
}
