/*
 * Binds a selected WeaponModContext to its child WeaponModContextUiElement views.
 */
using Rentetor.Tools.GUI;

namespace Rentetor.ValleLia.PlayerRun.UI
{
	using UnityEngine;
	
		[AddComponentMenu("MetalSlug/WeaponMods/WeaponModContextUI")]
		public class WeaponModContextUI : SelectableUI<WeaponModContext, WeaponModContextReference, WeaponModContextUiElement> { }
}
