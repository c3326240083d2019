/*
 * Shows weapon data for the current reward, paired with the character held by the linked
 * CharacterSheetUI. Each SetUp gives the previous pooled WeaponDataContext back before taking a
 * new one, so at most one is held. Registering also subscribes to the character UI, and a
 * character change reruns SetUp with the current reward so the owner stays in sync.
 */
using System;
using Rentetor.ValleLia.Characters;
using Rentetor.ValleLia.Characters.UI;
using Rentetor.ValleLia.PlayerRun.UI;
using Rentetor.Tools;
using Rentetor.Tools.GUI;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.Arsenal
{
	[AddComponentMenu("ValleLia/PlayerRun/Arsenal/ArsenalWeaponRewardDataView")]
	internal class ArsenalWeaponRewardDataView : ArsenalWeaponRewardUiElement
	{
		[SerializeField]
		private CharacterSheetUI			_owner				= null;
		[SerializeField]
		private WeaponDataView				_dataView			= null;

		private WeaponDataContext			_current			= null;
		private Action						_onCharacterChangeCallback = null;
		/// <summary>
		/// Caches the delegate so the same instance is passed when registering and unregistering.
		/// </summary>
		private Action OnCharacterChangeCallback => _onCharacterChangeCallback ?? (_onCharacterChangeCallback = OnCharacterChange);

		protected override void AdditionnalRegister(bool register)
		{
			base.AdditionnalRegister(register);
			_owner.RegisterUpdateCallback(OnCharacterChangeCallback, register);
		}

		protected override void SetUp(ArsenalWeaponReward instance)
		{
			_dataView.SetInstance(null);
			if(_current != null)
			{
				StaticPooler<WeaponDataContext>.Free(_current);
				_current = null;
			}

			if(instance == null)
			{
				return;
			}

			_current = StaticPooler<WeaponDataContext>.Get();
			_current.sheet = instance.Sheet;
			_current.owner = _owner.Safe()?.GetInstance();
			// weaponData is cleared because a pooled context may still hold a value from its
			// previous use.
			_current.weaponData = null;
			_dataView.SetInstance(_current);
		}

		private void OnCharacterChange()
		{
			SetUp(Current);
		}
	}
}
