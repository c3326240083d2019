/*
 * Binds the generic SelectableUI to character entries, their reference asset and elements.
 */
using Rentetor.Tools.GUI;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.Arsenal
{
	internal class ArsenalCharacterEntryUI : SelectableUI<ArsenalCharacterEntry, ArsenalCharacterEntryReference, ArsenalCharacterEntryUiElement>
	{
		
	}
}
