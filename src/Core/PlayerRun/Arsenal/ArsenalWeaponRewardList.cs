using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.Arsenal
{
	/// <summary>
	/// Exists only so the generic list can be drawn in the editor.
	/// </summary>
	[CreateAssetMenu(fileName = "ArsenalWeaponRewardList", menuName = "ValleLia/PlayerRun/Arsenal/ArsenalWeaponRewardList")]
	internal class ArsenalWeaponRewardList : Values.ListValue<ArsenalWeaponReward>
	{
		//no other type to draw in editor than <> types
	}
}
