/*
 * Runs a state where the player picks a party character. The selectable list is refilled from the
 * party save and the selector is shown. The validate button stays disabled until a character is
 * selected, and pressing it then requests the next state.
 */
using Rentetor.ValleLia.Characters;
using Rentetor.ValleLia.Characters.UI;
using Rentetor.Tools;
using Rentetor.Tools.FSM;
using UnityEngine;
using UnityEngine.UI;
using Values;

namespace Rentetor.ValleLia.PlayerRun
{
    [LObsolete("Go to MedalRewardController. It level up a SpecialAction of the player")]
    internal class MedalController : StateController
    {
        [SerializeField] private PartySaveData _playerParty;
        [SerializeField] private CharacterReference _selectedCharacter;
        [SerializeField] private CharacterList _selectableCharacters;
        [SerializeField] private CharacterSelector _selector;
        [SerializeField] private Button _validateButton;

        protected override void AdditionalRegister(bool toggle)
        {
            // A toggle of true subscribes and false unsubscribes, so the same call serves both
            // registration directions.
            _validateButton.Listen(RequestNextStateUAction, toggle);
        }

        protected override void Activate()
        {
            _selectableCharacters.Clear();
            _playerParty.FillPlayerCharacters(_selectableCharacters);
            // Clearing the selection stops a character left from an earlier pass from enabling
            // validate at once.
            _selectedCharacter.SetObject(null);
            _selector.Show(true);
            _validateButton.interactable = false;
        }

        protected override void CleanUp()
        {
            _selectableCharacters.Clear();
        }

        protected override void Deactivate()
        {
            _selector.Show(false);
            _validateButton.interactable = false;
        }

        protected override void UpdateController()
        {
            // This is re-evaluated on every update, so deselecting a character disables the button
            // again.
            _validateButton.interactable = _selectedCharacter.Object != null;
        }
    }
}
