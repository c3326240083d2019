/*
 * Sets a pair of opposite flags that tell whether a context holds a mod.
 */
using Rentetor.Tools.ValueTarget;
using Rentetor.Tools.GUI;

namespace Rentetor.ValleLia.PlayerRun.UI
{
	using UnityEngine;

	[AddComponentMenu("MetalSlug/WeaponMods/WeaponModContextIsNullView")]
	internal class WeaponModContextIsNullView : WeaponModContextUiElement
	{
		[SerializeField] private BoolTarget _isNull;
		[SerializeField] private BoolTarget _isNotNull;
		protected override void SetUp(WeaponModContext instance)
		{
			// A null context or a null mod counts as null.
			bool isNull = instance?.Mod.IsNull() ?? true;
			_isNull.SafeSetValue(isNull);
			_isNotNull.SafeSetValue(!isNull); 
		}
	}
}
