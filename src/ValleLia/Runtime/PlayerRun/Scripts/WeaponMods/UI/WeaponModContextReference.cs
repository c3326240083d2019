/*
 * Asset that holds a shared reference to one WeaponModContext.
 */
using Rentetor.Tools.References;

namespace Rentetor.ValleLia.PlayerRun.UI
{
	using UnityEngine;
	
		[CreateAssetMenu(fileName = "WeaponModContext.reference.asset", menuName = "MetalSlug/WeaponMods/WeaponModContextReference")]
		public class WeaponModContextReference : Reference<WeaponModContext> { }
}
