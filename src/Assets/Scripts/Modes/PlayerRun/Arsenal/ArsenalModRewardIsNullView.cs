/*
 * Publishes to a bool target whether the reward being shown is null, and holds no other state.
 */
using UnityEngine;
using Rentetor.Tools.ValueTarget;

namespace Rentetor.ValleLia.PlayerRun.ArsenalMod
{
    class ArsenalModRewardIsNullView : ArsenalModRewardUiElement
    {
        [SerializeField]
        private BoolTarget _target;

        protected override void SetUp(ArsenalModReward instance)
        {
            _target.SafeSetValue(instance == null);
        }
    } 
}
