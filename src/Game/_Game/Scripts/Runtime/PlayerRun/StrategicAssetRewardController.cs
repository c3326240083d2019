/*
 * Runs the strategic asset reward state. On Prepare it reads how many assets the selected mission
 * offers, fills the candidate list using the current map node's seed, and sets up the buttons.
 * While the state is live it listens to the candidate list, the selected asset and both buttons.
 * Refusing clears the selection and moves on; validating moves on only when an asset is selected.
 * Listeners are attached in Prepare and removed in Deactivate.
 */
using Rentetor.ValleLia.Missions;
using Rentetor.ValleLia.Missions.UI;
using Rentetor.ValleLia.StrategicMap;
using Rentetor.ValleLia.TacticMap;
using Rentetor.Tools;
using Rentetor.Tools.FSM;
using Rentetor.Tools.GUI;
using Rentetor.Tools.References;
using System;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun
{
    internal class StrategicAssetRewardController : StateController
    {
        [SerializeField] private MissionSheetReference _selectedMission = null;
        [SerializeField] private MissionRewardType _assetType = null;
        [SerializeField] private MissionRewardType _ammoType = null;
        [SerializeField] private MissionRewardReference _rewardReference = null;
        [SerializeField] private LButton _refuseButton = null;
        [SerializeField] private LButton _validateButton = null;

        [Header("Strategic Assets")]
        [SerializeField] private StrategicMapContext _mapContext;
        [SerializeField] private FillStrategicAssetEntries _fillEntries;
        [SerializeField] private SpecialActionProxyReference _selectedStragegicAsset;
        [SerializeField] private SpecialActionProxyList _candidateStrategicAssets = null;
        /// <summary>
        /// Each callback is created once and cached, so Register(false) passes the same delegate
        /// instance that Register(true) added; a fresh lambda each time would not match for
        /// removal.
        /// </summary>
        private Action OnChangeCallback => _onChangeCallback ?? (_onChangeCallback = () => OnChange());
        private Action _onChangeCallback;
        private Action OnPerformValidateCallback => _onPerformValidateCallback ?? (_onPerformValidateCallback = OnPerformValidate);
        private Action _onPerformValidateCallback;
        private Action OnPerformRefuseCallback => _onPerformRefuseCallback ?? (_onPerformRefuseCallback = OnPerformRefuse);
        private Action _onPerformRefuseCallback;

        protected override void Prepare()
        {
            base.Prepare();

            // Fallback count of 3, used when the mission has no asset reward in either category.
            int amount = 3;
            // Combat is checked first; Trade is looked up only when Combat has no reward of this
            // type.
            if (_selectedMission.Object.TryGetRewardOfType(_assetType, out MissionReward reward, EMissionRewardCategory.Combat)
                || _selectedMission.Object.TryGetRewardOfType(_assetType, out reward, EMissionRewardCategory.Trade))
            {
                amount = reward.RewardAmount;
            }
            // This is set even when neither lookup found a reward, so the reference then holds
            // whatever the last TryGetRewardOfType put in reward.
            _rewardReference.SafeSetObject(reward);

            // Using the node seed gives the fill the same seed each time this node is prepared.
            _fillEntries.Fill(amount, _mapContext.CurrentNodeSeed);
            SetButton();
            Register(true);
        }

        protected override void Activate() { }

        protected override void CleanUp() { }

        protected override void Deactivate()
        {
            Register(false);
        }

        private void Register(bool toggle)
        {
            _candidateStrategicAssets.Listen(this, OnChangeCallback, toggle);
            _selectedStragegicAsset.Listen(this, OnChangeCallback, toggle);
            _refuseButton.Listen(OnPerformRefuseCallback, toggle);
            _validateButton.Listen(OnPerformValidateCallback, toggle);
        }

        private void OnPerformRefuse()
        {
            _selectedStragegicAsset.SafeSetObject(null);
            TryRequestNextState();
        }

        private void OnPerformValidate()
        {
            // A press with no selection is ignored; SetButton also keeps the button
            // non-interactable in that case.
            if (_selectedStragegicAsset.SafeGetObject().IsNull())
            {
                return;
            }

            TryRequestNextState();
        }

        private void OnChange()
        {
            SetButton();
        }

        private void SetButton()
        {
            // Refuse is always available; only validate depends on a selection.
            _refuseButton.SafeSetInteractable(true);
            bool isPickingStrategicAsset = _selectedStragegicAsset.SafeGetObject().IsNotNull();
            _validateButton.SafeSetInteractable(isPickingStrategicAsset);
        }
    }
}
