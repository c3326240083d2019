/*
 * Shows the sprite that the table maps to a mod.
 */
using Rentetor.Tools.Tables;
using Rentetor.Tools.ValueTarget;
using Rentetor.Tools.GUI;

namespace Rentetor.ValleLia.PlayerRun.UI
{
	using Rentetor.ValleLia.WeaponMods;
	using UnityEngine;
	
	[AddComponentMenu("MetalSlug/WeaponMods/WeaponModContextSpriteView")]
	internal class WeaponModContextSpriteView : WeaponModContextUiElement
	{
		[SerializeField] private WeaponModSpriteTable _table;
		[SerializeField] private SpriteTarget _target;
		
		protected override void SetUp(WeaponModContext instance)
		{
			WeaponModSheet data = instance?.Mod;
			// A missing mod or a missing table entry clears the sprite.
			if (data.IsNull() || !_table.TryGetValue(data, out Sprite sprite))
			{
				// The cast selects the Sprite overload for a null argument.
				_target.SafeSetValue((Sprite)null);
				return;
			}
			
			_target.SafeSetValue(sprite);
		}
	}
}
