/*
 * Asset that holds a list of WeaponModContext values.
 */
namespace Rentetor.ValleLia.PlayerRun.UI
{
	using UnityEngine;
	
		[CreateAssetMenu(fileName = "WeaponModContext.list.asset", menuName = "MetalSlug/WeaponMods/WeaponModContextList")]
		public class WeaponModContextList : Values.ListValue<WeaponModContext> { }


}
