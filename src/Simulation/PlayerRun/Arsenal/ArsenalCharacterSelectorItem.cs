/*
 * Binds the generic SelectorItem to arsenal character entries.
 */
using Rentetor.Tools;
using Rentetor.Tools.GUI;

namespace Rentetor.ValleLia.PlayerRun.Arsenal
{
	internal class ArsenalCharacterSelectorItem : SelectorItem<ArsenalCharacterEntry>
	{
		
	}
}
