/*
 * Selector entry that passes its item to an attached WeaponModContextUI.
 */
using Rentetor.Tools.GUI;

namespace Rentetor.ValleLia.PlayerRun.UI
{
	using UnityEngine;
	
	[AddComponentMenu("MetalSlug/WeaponMods/WeaponModContextSelectorItem")]
	public class WeaponModContextSelectorItem : SelectorItem<WeaponModContext>
	{
		[SerializeField] private WeaponModContextUI _view;
		
		protected override void OnUpdated()
		{
			base.OnUpdated();
			// Uses Unity's object check, so a destroyed view is skipped.
			if (_view)
			{
				_view.SetInstance(_item);
			}
		}
	}
}
