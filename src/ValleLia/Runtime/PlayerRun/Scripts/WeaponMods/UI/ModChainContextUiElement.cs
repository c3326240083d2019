/*
 * Base type for components that display one ModChainContext.
 */
using Rentetor.Tools.GUI;

namespace Rentetor.ValleLia.PlayerRun.UI
{
	using UnityEngine;
	
		[AddComponentMenu("MetalSlug/WeaponMods/ModChainContextUiElement")]
		public abstract class ModChainContextUiElement : SelectableUiElement<ModChainContext> { }
}
