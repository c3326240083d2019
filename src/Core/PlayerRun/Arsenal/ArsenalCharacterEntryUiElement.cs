/*
 * Abstract base for UI parts that display one ArsenalCharacterEntry.
 */
using Rentetor.Tools.GUI;
using UnityEngine;
using UnityEngine.UI;

namespace Rentetor.ValleLia.PlayerRun.Arsenal
{
	internal abstract class ArsenalCharacterEntryUiElement : SelectableUiElement<ArsenalCharacterEntry>
	{
	}
}
