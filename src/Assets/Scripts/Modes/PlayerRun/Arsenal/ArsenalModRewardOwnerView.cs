/*
 * Forwards the reward's owner character to a character sheet UI, or null when there is no reward.
 * Does nothing if the UI reference is unset.
 */
using Rentetor.ValleLia.Characters.UI;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.ArsenalMod
{
    [AddComponentMenu("MetalSlug/PlayerRun/Arsenal/" + nameof(ArsenalModRewardOwnerView))]
    class ArsenalModRewardOwnerView : ArsenalModRewardUiElement
    {
        [SerializeField]
        private CharacterSheetUI _owner;

        protected override void SetUp(ArsenalModReward instance)
        {
            _owner.Safe()?.SetInstance(instance?.Owner);
        }
    }    
}
