/*
 * Finds the displayed kit's index in the referenced character's starting configuration, reads that
 * kit's price from the macro data and assigns it to the linked price view, which refreshes its own
 * outputs.
 */
using Rentetor.ValleLia.Characters;
using Rentetor.ValleLia.Characters.UI;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.UI
{
[AddComponentMenu("ValleLia/Barracks/UI/CharacterStartKitsPriceView")]
internal class CharacterStartKitsPriceView : StartingKitUiElement
{
[SerializeField]
private CharacterStartingConfigurationsTable _startConfiguration;

[SerializeField]
private MacroData _macro;

[SerializeField]
private CharacterReference _character;

[SerializeField]
private CharacterPriceView _price;

protected override void SetUp(StartingKit kit)
{
var sheet = _character.SafeGetObject();

if (sheet.IsNull() ||
 kit == null ||
 !_startConfiguration.TryGetStartingKitIndex(sheet, kit, out int index))
{
// A default price is assigned when the sheet, kit or index is missing, so the price view does not
// keep the previous kit's price.
_price.Price = default;
return;
}

_macro.TryGetStartingKitPrice(sheet.UniqueId, index, out var price);
_price.Price = price;
}
}
}
