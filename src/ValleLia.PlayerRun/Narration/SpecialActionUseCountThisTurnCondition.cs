/*
 * Fires when _user has used the listed special actions at least _requiredUsesInOneTurn times in
 * the current turn, as counted by AbilityUsesCount, provided _user and every sheet in
 * _otherPlayers are in the player party. GetOwner always names _user as the speaker.
 */
using System.Collections.Generic;
using Rentetor.ValleLia.Characters;
using Rentetor.ValleLia.TacticMap;
using Rentetor.ValleLia.TacticMap.Characters;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.Narration
{
    [CreateAssetMenu(fileName = "SpecialActionUseCountThisTurnCondition", menuName = "MetalSlug/PlayerRun/Narration/Conditions/SpecialActionUseCountThisTurnCondition")]
    class SpecialActionUseCountThisTurnCondition : SavableDialogCondition, ICharacterOwner
    {
        [SerializeField] private CharacterParty _playerParty;
        [SerializeField] private CharacterSheet _user;
        [SerializeField] private List<CharacterSheet> _otherPlayers;
        [SerializeField] private AbilityUsesCount _abilityUsesCount;
        [SerializeField] private List<SpecialActionProxy> _specialActions;
        [SerializeField] private int _requiredUsesInOneTurn = 3;
        
        protected override bool Compute()
        {
            // Any listed companion missing from the party fails the check; an empty list imposes
            // no requirement.
            foreach (CharacterSheet otherPlayer in _otherPlayers)
            {
                CharacterInstance characterInstance;
                if (!_playerParty.TryGetUnit(otherPlayer, out characterInstance))
                {
                    return false;
                }
            }

            CharacterInstance userInstance;
            // The use count is queried only once the user is found in the party.
            if (!_playerParty.TryGetUnit(_user, out userInstance)
                || _abilityUsesCount.SpecialActionsUsesThisTurn(userInstance, _specialActions) < _requiredUsesInOneTurn)
            {
                return false;
            }

            return true;
        }

        public CharacterSheet GetOwner()
        {
            return _user;
        }
    }
}
