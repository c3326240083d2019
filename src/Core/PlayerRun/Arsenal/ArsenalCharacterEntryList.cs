using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.Arsenal
{
	/// <summary>
	/// Exists only so the generic list can be drawn in the editor.
	/// </summary>
	[CreateAssetMenu(fileName = "ArsenalCharacterEntryList", menuName = "ValleLia/PlayerRun/Arsenal/ArsenalCharacterEntryList")]
	internal class ArsenalCharacterEntryList : Values.ListValue<ArsenalCharacterEntry>
	{
		//pur type to draw in editor
	}
}
