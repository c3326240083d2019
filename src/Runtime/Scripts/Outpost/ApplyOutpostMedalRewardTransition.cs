/*
 * Applies the selected medal reward during a state-machine transition. It reads the reward's owner
 * and ability, then checks that the owner is in the saved party and that the purse can pay the
 * cost. Only then does it spend the coins, grant the ability, drop a chained prerequisite and call
 * the character's update callback.
 */
using System.Collections;
using System.Diagnostics.CodeAnalysis;
using Rentetor.ValleLia.Abilities;
using Rentetor.ValleLia.Characters;
using Rentetor.Tools;
using Rentetor.Tools.FSM;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.Outpost
{
    internal class ApplyOutpostMedalRewardTransition : TransitionView
    {
        [SerializeField]
        private PartySaveData _playerParty;
        [SerializeField]
        private Purse _purse;
        [SerializeField] 
        private MedalRewardChoiceReference _selectedReward;
        [SerializeField]
        private Values.IntValue _costCoin;
        
        protected override IEnumerator GetRun()
        {
            MedalRewardChoiceContext rewardInfo = _selectedReward.SafeGetObject();
            CharacterSheet character = rewardInfo?.Owner;
            AbilityContext abilityContext = rewardInfo?.Ability;
            int cost = _costCoin;
            // A negative index ends the run before the purse is touched, so a failed owner lookup
            // never charges coins.
            int characterIndex = _playerParty.GetCharacterIndex(character);
            if (characterIndex < 0)
            {
                Debug.LogError($"You can't buy upgrade special action without owner", this);
                yield break;
            }

            if (_purse.Coins < cost)
            {
                Debug.LogError($"You can't buy medal reward {cost} > {_purse.Coins}", this);
                yield break;
            }

            // Both checks have passed here; with a cost of 50 and 80 coins the purse is left with
            // 30.
            _purse.RemoveCoins(_costCoin);
            _playerParty.AddNewAbility(characterIndex, abilityContext.ability);
            // Only a chained upgrade replaces its requirement; any other chain type keeps the
            // prerequisite ability next to the new one.
            if (abilityContext.requirement.IsNotNull()
                && abilityContext.chainType == EChainType.Chained)
            {
                _playerParty.RemoveAbility(characterIndex, abilityContext.requirement);
            }

            character?.CallUpdateCallback();
        }
    }
}
