/*
 * Turns a count of pending notifications for either the barracks or the armory into a row of bool
 * targets. It also fills the shared NotificationsContext with detail flags when the linked popup
 * opens, and clears it when the popup closes. While enabled it listens to the macro data for
 * updates and to the popup trigger for open and close, and it unregisters both on disable.
 */
using Rentetor.Tools.GUI.Popups;
using Rentetor.Tools.ValueTarget;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.UI
{
	public class BuyNotification : MonoBehaviour
	{
		[SerializeField] private MacroData _macro;
		[SerializeField] private ComputeBuyNotifications _compute;
		[SerializeField] private ENotification _notification;
		[SerializeField] private NotificationsContext _context;
		[SerializeField] private List<BoolTarget> _targets;

		[SerializeField] private PopupTrigger _popupTrigger;

		private Action _onUpdateCallback;
		private Action<bool> _onPopupTriggerCallback;

		/// <summary>
		/// The delegates are created once and cached, so registering and unregistering reuse the
		/// same instances instead of allocating new ones each time.
		/// </summary>
		private Action OnUpdateCallback => _onUpdateCallback ??= OnUpdate;
		private Action<bool> OnPopupTriggerCallback => _onPopupTriggerCallback ??= (v) => OnPopupTrigger(v);


		private void OnEnable()
		{
			Register(true);
			// Refreshes at once so the targets match the current data without waiting for the next
			// macro update.
			OnUpdate();
		}

		private void OnDisable() => Register(false);

		private void Register(bool register)
		{
			_macro.RegisterUpdateCallback(OnUpdateCallback, register);
			_popupTrigger.Listen(OnPopupTriggerCallback, register);
		}

		private void OnUpdate()
		{
			int n = Notifications();
			for (int i = 0; i < _targets.Count; i++)
			{
				// Only the target at index n-1 is true. With n = 2 and three targets the result is
				// false, true, false; n = 0, or a count above the list size, lights none.
				bool v = n == i + 1;
				_targets[i].SafeSetValueIfChange(v);
			}
		}

		private int Notifications()
		{
			switch (_notification)
			{
				case ENotification.Barracks:
					return _compute.BarracksNotifications();
				case ENotification.Armory:
					return _compute.ArmoryNotifications();

			}
			return _compute.BarracksNotifications();
		}

		private void OnPopupTrigger(bool isOpen)
		{
			if (!isOpen)
			{
				_context.Clear();
				return;
			}

			switch (_notification)
			{
				case ENotification.Barracks:
					{
						if (_compute.Barracks(
							out bool prestige,
							out bool ability,
							out bool package))
						{
							_context.Barracks(prestige, ability, package);
							return;
						}

						_context.Clear();
						return;
					}
				case ENotification.Armory:
					{
						if (_compute.Armory(
						  out bool rerolls,
						  out bool weaponMods))
						{
							_context.Armory(rerolls, weaponMods);
							return;
						}

						_context.Clear();
						return;
					}
			}
		}

		private enum ENotification
		{
			Barracks = 0,
			Armory = 1,
		}
	}
}
