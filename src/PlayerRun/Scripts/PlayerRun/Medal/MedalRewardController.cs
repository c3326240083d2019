/*
 * State controller for choosing a medal reward. Prepare moves straight to the next state when the
 * selected mission has no medal reward; otherwise it hooks the choice and validate-button
 * listeners, which Deactivate removes. The validate button's interactable state is recomputed on
 * prepare, on activate and on every choice change.
 */
using System;
using Rentetor.ValleLia.Missions;
using Rentetor.Tools;
using Rentetor.Tools.FSM;

namespace Rentetor.ValleLia.PlayerRun {
    internal class MedalRewardController : StateController {
        [UnityEngine.SerializeField] private MissionSheetReference _selectedMission = default;
        [UnityEngine.SerializeField] private MissionRewardType _medalType;
        [UnityEngine.SerializeField] private Rentetor.Tools.GUI.LButton _validateButton = default;
        [UnityEngine.Header("Reward")]
        [UnityEngine.SerializeField] private MedalRewardChoiceReference _selectedReward = default;
        [UnityEngine.SerializeField] private MedalRewardChoiceList _availableRewards = default;

        private Action _onChoiceChangeCallback = default;
        /// <summary>
        /// Cached so each Register call passes the same delegate instance when listening and
        /// unlistening.
        /// </summary>
        private Action OnChoiceChangeCallback => _onChoiceChangeCallback ?? (_onChoiceChangeCallback = OnChoiceChange);

        private MissionReward _reward;
        protected override void Prepare() {
            base.Prepare();
            // With no medal reward, both the chosen reward and the offered list are reset and the
            // listeners are never registered.
            if (!_selectedMission.Object.TryGetRewardOfType(_medalType, out _reward)) {
                _selectedReward.Reset();
                _availableRewards.Reset();
                TryRequestNextState();
                return;
            }

            UpdateButton();
            Register(true);
        }
        protected override void Activate() {
            UpdateButton();
        }
        protected override void CleanUp() {
            _availableRewards.Reset();
        }
        protected override void Deactivate() {
            Register(false);
        }
        private void Register(bool toggle) {
            _selectedReward.Listen(this, OnChoiceChangeCallback, toggle);
            _validateButton.Listen(RequestNextStateAction, toggle);
        }
        private void UpdateButton() {
            // An empty offer list still lets the player validate; otherwise a chosen reward is
            // required.
            if (_availableRewards.Count <= 0) {
                _validateButton.SafeSetInteractable(true);
                return;
            }
            _validateButton.SafeSetInteractable(_selectedReward.SafeGetObject() != null);
        }
        private void OnChoiceChange() {
            UpdateButton();
        }
    }
}
