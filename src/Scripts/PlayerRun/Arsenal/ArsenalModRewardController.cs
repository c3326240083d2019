/*
 * Drives the state where the player accepts or refuses the pending weapon-mod reward. Prepare
 * refreshes the buttons and starts listening to the shared reward reference, so each reward change
 * recomputes validity; Deactivate disables both buttons and stops listening. Validating moves to
 * the next state as is, while refusing clears the reward first.
 */
using System;
using Rentetor.ValleLia.Characters;
using Rentetor.ValleLia.Characters.UI;
using Rentetor.ValleLia.PlayerRun.UI;
using Rentetor.ValleLia.Weapons;
using Rentetor.ValleLia.WeaponMods;
using Rentetor.Tools;
using Rentetor.Tools.FSM;
using Rentetor.Tools.GUI;
using UnityEngine;
using UnityEngine.Serialization;

namespace Rentetor.ValleLia.PlayerRun.ArsenalMod
{
    internal class ArsenalModRewardController : StateController
    {
        [SerializeField] private ArsenalModRewardReference _reward;

        [SerializeField] private LButton _refuseButton;
        [SerializeField] private LButton _validateButton;

        [SerializeField] private CharacterSheetUI _selectedCharacter;
        [SerializeField] private CharacterReference _selectedCharacterReference;
        [SerializeField] private WeaponDataView _selectedRewardWeapon;

        private Action _onRewardChangeCallback;
        /// <summary>
        /// Delegates are created once and cached so the same instance is passed when registering
        /// and when unregistering.
        /// </summary>
        private Action OnRewardChangeCallback => _onRewardChangeCallback ??= () => OnRewardChange();

        private Action _onRefuseCallback;
        private Action OnRefuseCallback => _onRefuseCallback ??= OnRefuse;

        private WeaponDataContext _selectedRewardContext;
        private WeaponDataContext SelectedRewardContext => _selectedRewardContext ??= new WeaponDataContext();

        protected override void Prepare()
        {
            base.Prepare();
            {
                UpdateValidity();
                Register(true);
            }
        }

        protected override void Activate()
        {
        }

        protected override void CleanUp()
        {
        }

        protected override void Deactivate()
        {
            _refuseButton.IsInteractable = false;
            _validateButton.IsInteractable = false;
            Register(false);
        }

        protected override void AdditionalRegister(bool toggle)
        {
            base.AdditionalRegister(toggle);
            _refuseButton.Listen(OnRefuseCallback, toggle);
            // Validate requests the next state directly and leaves the reward set in the
            // reference.
            _validateButton.Listen(RequestNextStateAction, toggle);
        }

        private void Register(bool toggle)
        {
            _reward.Listen(this, OnRewardChangeCallback, toggle);
        }

        private void OnRewardChange()
        {
            UpdateValidity();
        }

        private void UpdateValidity()
        {
            _refuseButton.SafeSetInteractable(true);
            _validateButton.SafeSetInteractable(IsValid());
        }

        /// <summary>
        /// Besides the check, this refreshes the shown character, the character reference and the
        /// weapon view from the reward; validity only needs a reward to exist.
        /// </summary>
        private bool IsValid()
        {
            var reward = _reward.SafeGetObject();
            var selectedCharacter = reward?.Owner.Safe() ?? null;
            SetupContext(reward, selectedCharacter, SelectedRewardContext, out var rewardSheet);

            return reward != null;
        }

        /// <summary>
        /// A null reward leaves the context's sheet and weapon data null, while the owner is stored
        /// exactly as given.
        /// </summary>
        private void SetupContext(ArsenalModReward reward, CharacterSheet owner, WeaponDataContext context,
            out WeaponSheet sheet)
        {
            context.owner = owner;
            context.sheet = sheet = reward?.WeaponSheet;
            context.weaponData = reward?.BaseWeaponData;

            _selectedCharacter.Safe()?.SetInstance(owner);
            _selectedCharacterReference.SafeSetObject(owner);
            _selectedRewardWeapon.Safe()?.SetInstance(context);
        }

        private void OnRefuse()
        {
            // A cleared reward reference is what ApplyArsenalModRewardTransition treats as a
            // refusal, paying the refuse coins for it.
            Register(false);
            _reward.SafeSetObject(null);
            TryRequestNextState();
        }
    }
}
