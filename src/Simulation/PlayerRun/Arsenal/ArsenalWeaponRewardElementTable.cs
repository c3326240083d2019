using Rentetor.Tools.Tables;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.Arsenal
{
	/// <summary>
	/// Exists only so the generic table can be drawn in the editor.
	/// </summary>
	[CreateAssetMenu(fileName = "ArsenalWeaponRewardElementTable", menuName = "ValleLia/PlayerRun/Arsenal/ArsenalWeaponRewardElementTable")]
	internal class ArsenalWeaponRewardElementTable : RuntimeTable<ArsenalWeaponReward, ArsenalWeaponRewardElement>
	{
		//no other type to draw in editor than <> types
	}
}
