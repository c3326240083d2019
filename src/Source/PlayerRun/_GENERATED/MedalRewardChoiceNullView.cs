/*
 * Sets two opposite bools that tell whether the medal reward choice carries an ability.
 */
using Rentetor.Tools.ValueTarget;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun
{
    [AddComponentMenu("MetalSlug/PlayerRun/Medal/MedalRewardChoiceNullView")]
    public class MedalRewardChoiceNullView : MedalRewardChoiceUiElement
    {
        [SerializeField] private BoolTarget _anyReward;
        [SerializeField] private BoolTarget _noReward;

        protected override void SetUp(MedalRewardChoiceContext context)
        {
            // A null context, a null ability context or a missing ability all count as no reward.
            bool noReward = context?.Ability?.ability.Safe() == null;
            _noReward.SafeSetValue(noReward);
            _anyReward.SafeSetValue(!noReward);
        }
    }
}
