/*
 * Shows the current character's prestige level and whether it can be promoted. The level read from
 * the macro data selects a promotion price in the barracks price table, and that price is pushed
 * to the linked price view. SetUp reruns when the macro data reports an update.
 */
using Rentetor.ValleLia.Characters;
using Rentetor.ValleLia.Characters.UI;
using Rentetor.Tools;
using Rentetor.Tools.ValueTarget;
using Rentetor.ValleLia.PlayerRun.Narration;
using UnityEngine;
using System;

namespace Rentetor.ValleLia.PlayerRun.UI
{
internal class PromoteCharacterView : CharacterSheetUiElement
{
[SerializeField]
private BarracksPriceTable _barracksTable;

[SerializeField]
private MacroData _macro;

[SerializeField]
private IntTarget _prestigeLevel;

[Space(8)]
[SerializeField]
private CharacterPriceView _price;

[SerializeField]
private BoolTarget _promotable;

private Action _onMacroChangeCallback;

private Action OnMacroChangeCallback => 
    _onMacroChangeCallback ??= () => OnMacroChange();

protected override void SetUp(CharacterSheet sheet)
{
// With no sheet, _price is not assigned, so the price view keeps its last price.
if (sheet.IsNull())
{
    _promotable.SafeSetValue(false);
    _prestigeLevel.SafeSetValue(0);
    return;
}

string id = sheet.UniqueId;
int prestigeLevel = _macro.GetPrestigeLevel(id);

// Promotable needs both a price for this level and CanBePromoted. Because && short-circuits,
// CanBePromoted is not called when no price is found.
bool promotable = 
_barracksTable.TryGetPrestigeCharacterPrice(
sheet, prestigeLevel, out var price) &&
_macro.CanBePromoted(id);
// The price is assigned even when not promotable, using whatever the lookup wrote to its out
// argument.
_price.Price = price;

_promotable.SafeSetValue(promotable);
_prestigeLevel.SafeSetValue(prestigeLevel);
}

protected override void AdditionnalRegister(bool toggle)
{
base.AdditionnalRegister(toggle);
_macro.RegisterUpdateCallback(OnMacroChangeCallback, toggle);
}

private void OnMacroChange() { SetUp(Current); }
}
}
