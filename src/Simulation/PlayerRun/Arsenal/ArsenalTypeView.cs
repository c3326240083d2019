/*
 * Drives three bool targets so that exactly one is set true: no entry, a character entry, or the
 * inventory entry.
 */
using Rentetor.Tools.GUI;
using Rentetor.Tools.ValueTarget;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.Arsenal
{
	internal class ArsenalTypeView : SelectableUiElement<ArsenalCharacterEntry>
	{
		[SerializeField]
		private BoolTarget _isNull			= null;
		[SerializeField]
		private BoolTarget _isCharacter		= null;
		[SerializeField]
		private BoolTarget _isInventory		= null;

		protected override void SetUp(ArsenalCharacterEntry instance)
		{
			if(instance == null)
			{
				_isNull.SafeSetValue(true);
				_isCharacter.SafeSetValue(false);
				_isInventory.SafeSetValue(false);
				return;
			}

			// A null sheet marks the inventory entry, so the character and inventory flags are
			// always opposite here.
			bool isSlot = instance.sheet == null;

			_isNull.SafeSetValue(false);
			_isCharacter.SafeSetValue(!isSlot);
			_isInventory.SafeSetValue(isSlot);
		}
	}
}
