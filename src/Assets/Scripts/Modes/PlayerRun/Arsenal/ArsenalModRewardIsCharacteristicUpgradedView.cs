/*
 * Shows how one characteristic changes under an arsenal mod reward. It evaluates the
 * characteristic on the weapon with its base mods and again with its modded mods, and publishes
 * the difference and upgrade/downgrade flags to value targets. It also applies a style chosen by
 * the style descriptor to a text component and a localized string variable. Everything else is
 * derived from the delta, so SetUp computes it first.
 */
using UnityEngine;
using TMPro;
using Rentetor.ValleLia.Characteristics;
using Rentetor.Tools;
using Rentetor.Tools.ValueTarget;
using Rentetor.Tools.Localization;

namespace Rentetor.ValleLia.PlayerRun.ArsenalMod
{
    [AddComponentMenu("MetalSlug/PlayerRun/Arsenal/" + nameof(ArsenalModRewardIsCharacteristicUpgradedView))]
    class ArsenalModRewardIsCharacteristicUpgradedView : ArsenalModRewardUiElement
    {
        [SerializeField]
        private PartySaveData _playerParty;

        [SerializeField]
        private CharacteristicWeaponModifiersFactory _characteristicWeaponModifiersFactory;

		[SerializeField]
        private CharacteristicUpgradeStyleDescriptor _style;

        [SerializeField] 
        private Characteristic _characteristic;

        [SerializeField]
		private TMP_Text _tmp;

		[SerializeField]
        private LocalizeStringVariable _variable;

        [SerializeField]
        private BoolTarget _isModified;

        [SerializeField]
        private BoolTarget _isUpgrade;

        [SerializeField]
        private BoolTarget _isDowngrade;

        [SerializeField]
        private IntTarget _delta;

        protected override void SetUp(ArsenalModReward reward)
		{
			// Example: a base value of 10 and a modded value of 12 give a delta of 2, and a null
			// reward gives 0.
			int delta = GetDelta(reward);
			_delta.SafeSetValue(delta);
			
			// All three flags come from one IsModified call. Upgrade and downgrade are both false
			// when the characteristic is unmodified, and at most one of them is true otherwise.
			bool isModified = _style.IsModified(_characteristic, delta, out bool isDowngrade);
			_isModified.SafeSetValue(isModified);
			_isUpgrade.SafeSetValue(isModified && !isDowngrade);
			_isDowngrade.SafeSetValue(isModified && isDowngrade);
			
			
			// The return value is ignored, so styleName is passed on with whatever value the
			// descriptor left in it.
			_style.TryGetStyle(_characteristic, delta, out var styleName);
            if (_tmp.IsNotNull())
			{
                TryGetStyle(styleName, out var style);
                _tmp.textStyle = style;
			}
            
			if(_variable.IsNotNull())
			{
				_variable.SetStyle(styleName);
			}
		}

		int GetDelta(ArsenalModReward reward)
        {
			if(reward == null)
				return 0;

			int baseValue = GetValue(reward, reward?.BaseWeaponData);
			int moddedValue = GetValue(reward, reward?.ModdedWeaponData);
			return moddedValue - baseValue;
        }

		/// <summary>
		/// Base and modded values use the same owner, weapon sheet and characteristic and differ
		/// only in the mod list, so the delta isolates the effect of the mods.
		/// </summary>
		int GetValue(ArsenalModReward reward, PartySaveData.WeaponData weaponData)
		{
			return _playerParty.GetWeaponCharacteristicValue(reward.Owner, reward.WeaponSheet,
            weaponData?.mods, _characteristic, _characteristicWeaponModifiersFactory);
		}

		/// <summary>
		/// Looks in the text component's own style sheet first, then in the TMP default sheet. The
		/// style stays null if neither has it, and SetUp still assigns it to textStyle.
		/// </summary>
		bool TryGetStyle(string styleName, out TMP_Style style)
		{
			style = _tmp.Safe()?.styleSheet.Safe()?.GetStyle(styleName);

			if(style != null)
				return true;

			style = TMP_Settings.defaultStyleSheet.Safe()?.GetStyle(styleName);
			return style != null;
		}
    }    
}
