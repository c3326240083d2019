/*
 * Shows the ammo of a weapon data slot. It writes the current ammo, maximum and cost per attack to
 * int targets and formats them as text. The maximum and the cost come from characteristics
 * resolved through the party save data and the modifier factory.
 */
using Rentetor.Tools.ValueTarget;
using Rentetor.ValleLia.Characteristics;
using TMPro;
using Rentetor.ValleLia.PlayerRun.ArsenalMod;

namespace Rentetor.ValleLia.PlayerRun.UI
{
	using UnityEngine;
	using UnityEngine.Serialization;

	internal class WeaponDataAmmoView : WeaponDataUiElement
	{
		[SerializeField] private PartySaveData _playerParty;
		[SerializeField] private CharacteristicWeaponModifiersFactory _characteristicWeaponModifiersFactory;

		[SerializeField] private Characteristic _ammoPerAttack;
		[SerializeField] private Characteristic _maxAmmo;

		[SerializeField, FormerlySerializedAs("_current")] private IntTarget _ammoCurrent;
		[SerializeField, FormerlySerializedAs("_max")] private IntTarget _ammoMax;
		[SerializeField] private IntTarget _ammoCost;
		
		[SerializeField] private TextMeshProUGUI _text;

		[SerializeField] private string _format = "{0}/{1}";
		[SerializeField] private string _formatNoMax = "{0}";
		[SerializeField] private string _infiniteAmmo = "∞";

		protected override void SetUp(WeaponDataContext context)
		{
			// Without weapon data only the text is cleared, and the int targets keep their last
			// values.
			if (context?.weaponData == null)
			{
				_text.SafeSetText(null);
				return;
			}

			int ammoCurrent = context.weaponData.ammo;
			int magazines = context.weaponData.magazines;
			int ammoMax = _playerParty.GetWeaponCharacteristicValue(context, _maxAmmo, _characteristicWeaponModifiersFactory);
			int ammoCost = _playerParty.GetWeaponCharacteristicValue(context, _ammoPerAttack, _characteristicWeaponModifiersFactory);

			// With magazines left the weapon shows as full. With 2 magazines and max 10 it shows
			// 10. With none, 12 ammo and max 10 it shows 10, and 7 ammo shows 7.
			if (magazines > 0)
			{
				ammoCurrent = ammoMax;
			}
			else
			{
				ammoCurrent = Mathf.Min(ammoCurrent, ammoMax);
			}
			
			_ammoCurrent.SafeSetValue(ammoCurrent);
			_ammoMax.SafeSetValue(ammoMax);
			_ammoCost.SafeSetValue(ammoCost);

			// The int targets are written even when there is no text component.
			if (_text.IsNull()) { return; }
			// A cost of 0 or less shows the infinite symbol. A max of 0 or less uses the no-max
			// format. Otherwise current 20 and max 30 give "20/30".
			if (ammoCost <= 0)
			{
				_text.SafeSetText(_infiniteAmmo);
			}
			else if (ammoMax <= 0)
			{
				_text.SafeSetText(string.Format(_formatNoMax, ammoCurrent, ammoMax));
			}
			else
			{
				string text = string.Format(_format, ammoCurrent, ammoMax);
				_text.SafeSetText(text);
			}
		}
	}
}
