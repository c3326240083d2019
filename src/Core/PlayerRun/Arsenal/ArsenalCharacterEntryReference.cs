/*
 * Concrete Reference over ArsenalCharacterEntry, creatable from the asset menu so a shared
 * selected-entry asset can exist.
 */
using Rentetor.Tools.References;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.Arsenal
{
	[CreateAssetMenu(fileName = "ArsenalCharacterEntryReference", menuName = "ValleLia/PlayerRun/Arsenal/ArsenalCharacterEntryReference")]
	internal class ArsenalCharacterEntryReference : Reference<ArsenalCharacterEntry>
	{
		//pur type to draw in editor
	}
}
