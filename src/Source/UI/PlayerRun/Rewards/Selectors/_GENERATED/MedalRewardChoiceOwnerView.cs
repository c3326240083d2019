/*
 * Passes the choice's owner to a character sheet UI, or null without a context; the call is
 * skipped when no UI is assigned.
 */
using Rentetor.ValleLia.Characters.UI;
using Rentetor.Tools.GUI;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun
{
    [AddComponentMenu("MetalSlug/PlayerRun/Rewards/MedalRewardChoiceOwnerView")]
    public class MedalRewardChoiceOwnerView : MedalRewardChoiceUiElement
    {
        [SerializeField] private CharacterSheetUI _view;

        protected override void SetUp(MedalRewardChoiceContext context)
        {
            _view.Safe()?.SetInstance(context?.Owner);
        }
    }
}
