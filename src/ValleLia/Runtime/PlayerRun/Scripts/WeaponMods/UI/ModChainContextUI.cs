/*
 * Binds a selected ModChainContext to its child ModChainContextUiElement views.
 */
using Rentetor.Tools.GUI;

namespace Rentetor.ValleLia.PlayerRun.UI
{
	using UnityEngine;
	
		[AddComponentMenu("MetalSlug/WeaponMods/ModChainContextUI")]
		public class ModChainContextUI : SelectableUI<ModChainContext, ModChainContextReference, ModChainContextUiElement> { }
}
