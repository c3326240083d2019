/*
 * Concrete Reference over ArsenalSlotEntry, creatable from the asset menu as a shared asset.
 */
using Rentetor.Tools.References;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.Arsenal
{
	[CreateAssetMenu(fileName = "ArsenalSlotEntryReference", menuName = "ValleLia/PlayerRun/Arsenal/ArsenalSlotEntryReference")]
	internal class ArsenalSlotEntryReference : Reference<ArsenalSlotEntry>
	{
		//just to draw in editor
	}
}
