/*
 * Sets a bool target to true only when a reward exists and reports a level up; a null reward gives
 * false.
 */
using Rentetor.Tools.ValueTarget;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.ArsenalMod
{
    [AddComponentMenu("MetalSlug/PlayerRun/Arsenal/" + nameof(ArsenalModRewardIsLevelUpView))]
    class ArsenalModRewardIsLevelUpView : ArsenalModRewardUiElement
    {
        [SerializeField]
        private BoolTarget _target;

        protected override void SetUp(ArsenalModReward reward)
        {
            _target.SafeSetValue(reward?.IsLevelUp == true);
        }
    }    
}
