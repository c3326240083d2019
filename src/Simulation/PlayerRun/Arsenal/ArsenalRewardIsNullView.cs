/*
 * Sets its bool target true only when there is no reward to show.
 */
using Rentetor.Tools.ValueTarget;

namespace Rentetor.ValleLia.PlayerRun.Arsenal
{
	internal class ArsenalRewardIsNullView : ArsenalWeaponRewardUiElement
	{
		[UnityEngine.SerializeField]
		private BoolTarget _target = null;

		protected override void SetUp(ArsenalWeaponReward instance)
		{
			_target.SafeSetValue(instance == null);
		}
	}
}
