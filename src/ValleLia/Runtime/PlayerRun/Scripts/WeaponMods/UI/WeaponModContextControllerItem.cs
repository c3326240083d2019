/*
 * List item that shows one WeaponModContext through its UI element views.
 */
using Rentetor.Tools.GUI;

namespace Rentetor.ValleLia.PlayerRun.UI
{
	using UnityEngine;

		[AddComponentMenu("MetalSlug/WeaponMods/WeaponModContextControllerItem")]
		public class WeaponModContextControllerItem : UIControllerItem<WeaponModContext, WeaponModContextReference, WeaponModContextUiElement, WeaponModContextUI> { }
}
