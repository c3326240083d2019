/*
 * Passes the choice's ability context to an ability UI, or null when there is no choice context;
 * the call is skipped when no UI is assigned.
 */
using Rentetor.ValleLia.Abilities;
using Rentetor.Tools.GUI;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun
{
    [AddComponentMenu("MetalSlug/PlayerRun/Medal/MedalRewardChoiceAbilityView")]
    public class MedalRewardChoiceAbilityView : MedalRewardChoiceUiElement
    {
        [SerializeField] private AbilityUI _view;

        protected override void SetUp(MedalRewardChoiceContext context)
        {
            _view.Safe()?.SetInstance(context?.Ability);
        }
    }
}
