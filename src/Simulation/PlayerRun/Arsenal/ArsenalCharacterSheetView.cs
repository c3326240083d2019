/*
 * Shows the sheet of the current arsenal entry in a CharacterSheetUI and clears it when there is
 * no entry. The inventory entry passes its null sheet on.
 */
using Rentetor.ValleLia.Characters;
using Rentetor.Tools;
using Rentetor.Tools.References;
using UnityEngine;
using Rentetor.ValleLia.Characters.UI;

namespace Rentetor.ValleLia.PlayerRun.Arsenal
{
	internal class ArsenalCharacterSheetView : ArsenalCharacterEntryUiElement
	{
		[SerializeField]
		private CharacterSheetUI _sheetView = null;

		protected override void SetUp(ArsenalCharacterEntry instance)
		{
			if(instance == null)
			{
				_sheetView.SetInstance(null);
				return;
			}

			_sheetView.SetInstance(instance.sheet);
		}
	}
}
