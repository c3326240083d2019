/*
 * Base type for components that display one WeaponModContext.
 */
using Rentetor.Tools.GUI;

namespace Rentetor.ValleLia.PlayerRun.UI
{
	using UnityEngine;
	
		[AddComponentMenu("MetalSlug/WeaponMods/WeaponModContextUiElement")]
		public abstract class WeaponModContextUiElement : SelectableUiElement<WeaponModContext> { }
}
