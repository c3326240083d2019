/*
 * Runs the ammo reward step. It finds the selected mission's ammo reward in the configured
 * category, decides whether the player must pick which character receives it, and keeps the
 * validate button in line with that choice. Prepare fills the reward and character references, or
 * skips the state when there is no reward. While the state is active, character changes run
 * SetupValidation and the validate button requests the next state.
 */
using Rentetor.ValleLia.Characters;
using Rentetor.ValleLia.Missions;
using Rentetor.ValleLia.Missions.UI;
using Rentetor.Tools.FSM;
using Rentetor.Tools.GUI;
using Rentetor.Tools.ValueTarget;
using System;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun
{
    internal class AmmoController : StateController
    {
        #region Fields
        [SerializeField]
        private PartySaveData _playerParty = default;
        [SerializeField]
        private MissionSheetReference _selectedMission = default;
        [SerializeField]
        private MissionRewardType _ammoType = default;
        [SerializeField]
        private EMissionRewardCategory _rewardCategory = default;
        [SerializeField]
        private MissionRewardReference _missionReward = default;
        [SerializeField]
        private CharacterReference _character = default;
        [SerializeField]
        private LButton _validateButton = default;
        [SerializeField]
        private BoolTarget _needCharacterSelectionTarget = default;
        [SerializeField]
        private bool _preventCharacterSelectionIfNoNeed = false;

        /// <summary>
        /// Set in Prepare and read by SetupValidation on each character change.
        /// </summary>
        private bool _needCharacterSelection = false;
        private Action _onChangeCallback = null;
        #endregion

        #region Properties
        private Action OnChangeCallback => _onChangeCallback ?? (_onChangeCallback = () => OnChange());
        #endregion

        #region Initializers
        protected override void Prepare()
        {
            base.Prepare();
            MissionSheet mission = _selectedMission.SafeGetObject().Safe();
            // When there is no mission or no ammo reward in this category, both references are
            // cleared and the state asks to move on at once.
            if (mission == null || !mission.TryGetRewardOfType(_ammoType, out MissionReward reward, _rewardCategory))
            {
                _missionReward.Reset();
                _character.Reset();
                TryRequestNextState();
                return;
            }
            _missionReward.SafeSetObject(reward);

            int rewardCount = reward.RewardAmount;
            // Example: an amount of 2 for 3 party members needs a choice; an amount of 3 or more
            // for 3 members goes to everyone.
            _needCharacterSelection = rewardCount < _playerParty.Count;

            _needCharacterSelectionTarget.SafeSetValue(_needCharacterSelection);
            if (_needCharacterSelection)
            {
                // Force select first
                _character.SafeSetObject(_playerParty.GetCharacter(0));
            }
            else
            {
                _character.Reset();
            }
        }
        #endregion

        #region Main
        protected override void Activate()
        {
            Register(true);
        }

        protected override void Deactivate()
        {
            Register(false);
        }

        /// <summary>
        /// Both references are cleared on the way out, so the next step doesn't see this reward or
        /// character.
        /// </summary>
        protected override void CleanUp()
        {
            _character.Reset();
            _missionReward.Reset();
        }

        private void Register(bool toggle)
        {
            _character.Listen(this, OnChangeCallback, toggle);
            _validateButton.Listen(RequestNextStateAction, toggle);
        }

        private void OnChange()
        {
            SetupValidation();
        }

        private void SetupValidation()
        {
            CharacterSheet sheet = _character.SafeGetObject();
            // With no choice needed the button is always enabled; otherwise it needs a selected
            // character.
            bool canValidate = !_needCharacterSelection || sheet.IsNotNull();
            _validateButton.SafeSetInteractable(canValidate);
            // The selection below is cleared only when no choice is needed and the option to
            // prevent selection is on.
            if (_needCharacterSelection || !_preventCharacterSelectionIfNoNeed) return;
            if (sheet.IsNotNull())
            {
                // A change triggered by this reset finds no sheet and stops, so it does not
                // repeat.
                _character.SafeSetObject(null);
            }
        }
        #endregion
    }
}
