/*
 * Asset that holds a list of ModChainContext values.
 */
namespace Rentetor.ValleLia.PlayerRun.UI
{
	using UnityEngine;
	
		[CreateAssetMenu(fileName = "ModChainList.list.asset", menuName = "MetalSlug/WeaponMods/ModChainList")]
		public class ModChainList : Values.ListValue<ModChainContext> { }


}
