/*
 * Shows whether a mod chain is locked, what it costs and whether it can be bought, and buys it
 * when the button is pressed. It listens to the button and to the macro data. Each macro update
 * reruns SetUp, so the buy state follows the current credits.
 */
using System;
using Rentetor.Tools.GUI;
using Rentetor.Tools.ValueTarget;

namespace Rentetor.ValleLia.PlayerRun.UI
{
	using UnityEngine;
	
	[AddComponentMenu("MetalSlug/WeaponMods/ModChainContextBuyView")]
	public class ModChainContextBuyView : ModChainContextUiElement
	{
		[SerializeField] private MacroData _macro;
		[SerializeField] private BoolTarget _locked;
		[SerializeField] private IntTarget _price;
		[SerializeField] private BoolTarget _canBuy;
		[SerializeField] private LButton _button;
		
		private Action _onBuyAction;
		private Action _onMacroUpdateAction;

		/// <summary>
		/// Delegates are created once and reused, so registering does not allocate a new delegate
		/// each time.
		/// </summary>
		private Action OnBuyAction => _onBuyAction ?? (_onBuyAction = OnBuy);
		private Action OnMacroUpdateAction => _onMacroUpdateAction ?? (_onMacroUpdateAction = OnMacroUpdate);

		protected override void AdditionnalRegister(bool register)
		{
			base.AdditionnalRegister(register);
			_button.Listen(OnBuyAction, register);
			_macro.RegisterUpdateCallback(OnMacroUpdateAction, register);
		}

		/// <summary>
		/// A null chain shows as unlocked, with price 0 and no purchase possible.
		/// </summary>
		protected override void SetUp(ModChainContext instance)
		{
			if (instance == null)
			{
				_locked.SafeSetValueIfChange(false);
				_price.SafeSetValueIfChange(0);
				_canBuy.SafeSetValueIfChange(false);
				return;	
			}
			_locked.SafeSetValueIfChange(!instance.Unlocked);
			_price.SafeSetValueIfChange(instance.Price);
			// Buying needs a locked chain whose price fits the credits. At price 50 with 60
			// credits it is allowed, with 40 credits it is not, and an unlocked chain never can be
			// bought.
			_canBuy.SafeSetValueIfChange(!instance.Unlocked && instance.Price <= _macro.Credits);
		}

		private void OnBuy()
		{
			if (Current == null) { return; }
			// Reads the first mod, or null if there is none, before the chain is unlocked and the
			// mod is passed on to the macro.
			var mod = Current.Mods.SafeGetWithDefault(0)?.Mod;
			Current.Unlock();
			_macro.TryUnlockMod(Current.System, mod);
		}

		private void OnMacroUpdate()
		{
			this.SetUp(Current);
		}
	}
}
