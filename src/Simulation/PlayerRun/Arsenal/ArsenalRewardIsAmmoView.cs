/*
 * Sets its bool target true only when a reward exists and has no weapon sheet, which marks ammo.
 */
using Rentetor.Tools.ValueTarget;

namespace Rentetor.ValleLia.PlayerRun.Arsenal
{
	internal class ArsenalRewardIsAmmoView : ArsenalWeaponRewardUiElement
	{
		[UnityEngine.SerializeField]
		private BoolTarget _target = null;

		protected override void SetUp(ArsenalWeaponReward instance)
		{
			_target.SafeSetValue(instance != null && instance.Sheet == null);
		}
	}
}
