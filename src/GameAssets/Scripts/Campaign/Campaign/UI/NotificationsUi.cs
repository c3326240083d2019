/*
 * Mirrors NotificationsContext onto UI targets. It subscribes while enabled, refreshes once on
 * enable, and copies each context value into its matching target whenever the context raises an
 * update.
 */
using Rentetor.Tools.ValueTarget;
using System;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.UI
{
	internal class NotificationsUi : MonoBehaviour
	{
		[SerializeField] private NotificationsContext _context;
		[SerializeField] private BoolTarget _show;
		[SerializeField] private Rentetor.Tools.ValueTarget.LocalizeStringValueTarget _title;
		[SerializeField] private BoolTarget _prestige;
		[SerializeField] private BoolTarget _ability;
		[SerializeField] private BoolTarget _package;
		[SerializeField] private BoolTarget _rerolls;
		[SerializeField] private BoolTarget _weaponMods;

		private Action _onUpdateAction;

		private Action OnUpdateAction => _onUpdateAction ??= OnUpdate;

		private void OnEnable()
		{
			Register(true);
			OnUpdate();
		}

		private void OnDisable() => Register(false);

		private void Register(bool toggle)
		{
			// A missing context skips registration.
			if (_context.IsNotNull())
			{
				_context.Listen(OnUpdateAction, toggle);
			}
		}

		private void OnUpdate()
		{
			_show.SafeSetValueIfChange(_context.Show);
			// While hidden, only the show target is updated; the title and flag targets keep their
			// last values until the context is shown again.
			if (!_context.Show) return;
			_title.SafeSetValueIfChange(_context.Title);
			_prestige.SafeSetValueIfChange(_context.Prestige);
			_ability.SafeSetValueIfChange(_context.Ability);
			_package.SafeSetValueIfChange(_context.Package);
			_rerolls.SafeSetValueIfChange(_context.Rerolls);
			_weaponMods.SafeSetValueIfChange(_context.WeaponMods);
		}
	}
}
