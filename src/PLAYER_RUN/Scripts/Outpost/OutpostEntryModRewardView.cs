/*
 * Shows the weapon mod reward of an outpost entry: a bool target flags whether one exists, and the
 * reward UI receives it.
 */
using Rentetor.ValleLia.PlayerRun.ArsenalMod;
using Rentetor.Tools.GUI;
using Rentetor.Tools.ValueTarget;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.Outpost
{
    class OutpostEntryModRewardView : OutpostEntryUiElement
    {
        [SerializeField]
        private ArsenalModRewardUI _view;
        [SerializeField]
        private BoolTarget _anyModReward;

        protected override void SetUp(OutpostEntry instance)
        {
            ArsenalModReward modReward = instance?.ModReward;

            // False for a null entry and for an entry without a mod reward, and the view is then
            // given null.
            _anyModReward.SafeSetValue(modReward != null);
            _view.SetInstance(modReward);
        }
    }
}
