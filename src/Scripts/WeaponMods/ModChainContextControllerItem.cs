/*
 * Binds the generic UI controller item to mod chain contexts, together with their reference, UI
 * element and view types.
 */
using Rentetor.Tools.GUI;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.UI
{
	[AddComponentMenu("MetalSlug/WeaponMods/ModChainContextControllerItem")]
	public class ModChainContextControllerItem : UIControllerItem<ModChainContext, ModChainContextReference, ModChainContextUiElement, ModChainContextUI>
	{
	}
}
