/*
 * After the base update, pushes the current item into the optional view; without an assigned view,
 * only the base behaviour runs.
 */
using Rentetor.Tools.GUI;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.UI
{
	[AddComponentMenu("MetalSlug/WeaponMods/ModChainContextSelectorItem")]
	public class ModChainContextSelectorItem : SelectorItem<ModChainContext>
	{
		[SerializeField] private ModChainContextUI _view;

		protected override void OnUpdated()
		{
			base.OnUpdated();

			if (_view)
				_view.SetInstance(_item);
		}
	}
}
