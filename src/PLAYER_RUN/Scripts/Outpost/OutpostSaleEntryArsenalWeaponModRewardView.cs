/*
 * Shows the weapon mod reward of an outpost sale entry: a bool target flags whether one exists,
 * and the reward UI, when assigned, receives it or null.
 */
using Rentetor.ValleLia.PlayerRun.ArsenalMod;
using Rentetor.Tools.GUI;
using Rentetor.Tools.ValueTarget;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.Outpost
{
    class OutpostSaleEntryArsenalWeaponModRewardView : OutpostSaleEntryUiElement
    {
        [SerializeField]
        private BoolTarget _any;
        [SerializeField]
        private ArsenalModRewardUI _ui;

        protected override void SetUp(OutpostSaleEntry instance)
        {
            _any.SafeSetValue(instance?.ModReward != null);
            _ui.Safe()?.SetInstance(instance?.ModReward);
        }
    }
}
