/*
 * Shows a demo lock flag for a chain, as reported by the buy-notification computer.
 */
using Rentetor.Tools.GUI;
using Rentetor.Tools.ValueTarget;

namespace Rentetor.ValleLia.PlayerRun.UI
{
	using UnityEngine;
	
	[AddComponentMenu("MetalSlug/WeaponMods/ModChainDemoLocked")]
	public class ModChainDemoLocked : ModChainContextUiElement
	{
		[SerializeField] private BoolTarget _locked;
		[SerializeField] private ComputeBuyNotifications _notificationsComputer;
		protected override void SetUp(ModChainContext instance)
		{
			// A null chain or a missing computer shows the chain as not locked.
			if (instance == null || _notificationsComputer.IsNull())
			{
				_locked.SafeSetValueIfChange(false);
				return;
			}
			bool isLocked = _notificationsComputer.IsDemoLocked(instance);
			_locked.SafeSetValueIfChange(isLocked);
		}
	}
}
