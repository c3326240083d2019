/*
 * Shows how much ammo a weapon entry would get back from the referenced mission reward, and the
 * ammo it would end with. A change to the reward or the recipient reruns SetUp on the current
 * weapon context. SetUp drops non-ammo rewards and weapons that get no share. It then reads max
 * ammo and ammo per attack through the party's characteristic modifiers and passes the gain and
 * the final amount to SetGain for the UI targets.
 */
using Rentetor.ValleLia.Characteristics;
using Rentetor.ValleLia.Characters;
using Rentetor.ValleLia.Missions;
using Rentetor.ValleLia.Missions.UI;
using Rentetor.ValleLia.PlayerRun.ArsenalMod;
using Rentetor.ValleLia.PlayerRun.UI;
using Rentetor.ValleLia.Weapons;
using Rentetor.Tools.References;
using Rentetor.Tools.ValueTarget;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun
{
    /// <summary>
    /// Calculate the displayed ammo gained by a character with the weapon used as a reward
    /// </summary>
    internal class AmmoRewardWeaponView : WeaponDataUiElement
    {
        [SerializeField]
        private PartySaveData _playerParty;
        [SerializeField]
        private CharacteristicWeaponModifiersFactory _characteristicWeaponModifiersFactory;
        [SerializeField]
        private Characteristic _ammoPerAttack;
        [SerializeField]
        private Characteristic _maxAmmo;
        [SerializeField]
        private MissionRewardReference _reward;
        [SerializeField]
        private MissionRewardType _ammoType;
        [SerializeField]
        private CharacterReference _recipient;
        [SerializeField]
        private BoolTarget _isAmmoReward;
        [SerializeField]
        private BoolTarget _anyAmmoGained;
        [SerializeField]
        private IntTarget _ammoGained;
        [SerializeField]
        private IntTarget _ammoFinal;
        [SerializeField]
        private bool _ignoreNoGained = true;
        #region Runtime values
        private System.Action _onChangeCallback;
        /// <summary>
        /// Builds the delegate once and reuses it, so registering and unregistering pass the same
        /// instance to Listen without allocating a new delegate each time.
        /// </summary>
        private System.Action OnChangeCallback => _onChangeCallback ??= OnChange;
        #endregion
        #region Registering
        /// <inheritdoc/>
        protected override void AdditionnalRegister(bool register)
        {
            base.AdditionnalRegister(register);
            _reward.Listen(this, OnChangeCallback, register);
            _recipient.Listen(this, OnChangeCallback, register);
        }
        /// <inheritdoc/>
        protected override void SetUp(WeaponDataContext context)
        {
            MissionReward reward = _reward.SafeGetObject();
            bool isAmmoReward = reward?.RewardType == _ammoType;
            CharacterSheet context_owner = context?.owner;
            CharacterSheet recipient = _recipient.SafeGetObject();
            int rewardAmount = reward?.RewardAmount ?? 0;
            _isAmmoReward.SafeSetValue(isAmmoReward);
            // A weapon belonging to someone other than the recipient only gets ammo when the
            // reward amount covers the whole party: with 4 party members, an amount of 3 refills
            // only the recipient's weapons, while 4 refills everyone's.
            if (!isAmmoReward
                || (context_owner != recipient && rewardAmount < _playerParty.Count)
                || context?.weaponData is not PartySaveData.WeaponData data)
            {
                SetGain(0, 0);
                return;
            }
            int maxAmmo = _playerParty.GetWeaponCharacteristicValue(context, _maxAmmo, _characteristicWeaponModifiersFactory);
            int ammoPerAttack = _playerParty.GetWeaponCharacteristicValue(context, _ammoPerAttack, _characteristicWeaponModifiersFactory);
            // A zero or negative value leaves nothing to refill, so no gain is shown.
            if (ammoPerAttack <= 0 || maxAmmo <= 0)
            {
                SetGain(0, 0);
                return;
            }
            // Gain is what is missing from max ammo: max 30 with 12 in stock gives 18 gained and
            // 30 final, while stock above max is clamped, so 40 gives 0.
            int usedAmmo = UnityEngine.Mathf.Min(context.weaponData.ammo, maxAmmo);
            int ammoGained = maxAmmo - usedAmmo;
            SetGain(ammoGained, maxAmmo);
        }
        private void OnChange()
        {
            SetUp(Current);
        }
        private void SetGain(int gain, int final)
        {
            bool noGain = gain <= 0;
            _anyAmmoGained.SafeSetValue(!noGain);
            // With _ignoreNoGained set, a zero gain only clears the any-gained flag and leaves the
            // gained and final targets at their previous values.
            if (noGain && _ignoreNoGained)
            {
                return;
            }
            _ammoGained.SafeSetValue(gain);
            _ammoFinal.SafeSetValue(final);
        }
        #endregion
    }
}
