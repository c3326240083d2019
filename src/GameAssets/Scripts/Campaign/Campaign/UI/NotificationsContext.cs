/*
 * Shared asset holding the current notification panel state. BuyNotification writes it through
 * Armory, Barracks and Clear, and NotificationsUi reads it when notified through Listen. Each
 * writer sets every flag, zeroing those of the other kind, then raises the update callback.
 */
using Rentetor.Tools.Localization;
using System;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.UI
{
	internal class NotificationsContext : RentetorScriptableObject
	{
		[SerializeField] private LocalizedStringHandler _armoryTitle;
		[SerializeField] private LocalizedStringHandler _barracksTitle;

		private Action _onUpdateAction;

		public bool Show { get; set; }
		public LocalizedStringHandler Title { get; set; }
		public bool Prestige { get; set; }
		public bool Ability { get; set; }
		public bool Package { get; set; }
		public bool Rerolls { get; set; }
		public bool WeaponMods { get; set; }

		public void Listen(Action callback, bool toggle)
		{
			// Removing first keeps a callback registered at most once, even if Listen is called
			// with true repeatedly.
			_onUpdateAction -= callback;
			if (toggle)
			{
				_onUpdateAction += callback;
			}
		}

		public void Armory(bool rerolls, bool weaponMods)
		{
			Show = true;
			Title = _armoryTitle;
			Prestige = false;
			Ability = false;
			Package = false;
			Rerolls = rerolls;
			WeaponMods = weaponMods;
			_onUpdateAction?.Invoke();
		}

		public void Barracks(bool prestige, bool ability, bool package)
		{
			Show = true;
			Title = _barracksTitle;
			Prestige = prestige;
			Ability = ability;
			Package = package;
			Rerolls = false;
			WeaponMods = false;
			_onUpdateAction?.Invoke();
		}

		/// <summary>
		/// Title is left as it was; NotificationsUi skips the title while Show is false.
		/// </summary>
		public void Clear()
		{
			Show = false;
			Prestige = false;
			Ability = false;
			Package = false;
			Rerolls = false;
			WeaponMods = false;
			_onUpdateAction?.Invoke();
		}
	}
}
