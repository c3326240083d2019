/*
 * Sets a bool target to whether the displayed starting kit is unlocked for the referenced
 * character according to the macro data, and recomputes this whenever the macro data reports an
 * update.
 */
using Rentetor.ValleLia.Characters;
using Rentetor.ValleLia.Characters.UI;
using Rentetor.Tools.ValueTarget;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.UI
{
[AddComponentMenu("ValleLia/Barracks/UI/IsUnlockedCharacterStartKitsView")]
internal class IsUnlockedCharacterStartKitsView : StartingKitUiElement
{
[Header("Input")]
[SerializeField]
private MacroData _macro;

[SerializeField]
private CharacterReference _character;

[Header("Output")]
[SerializeField]
private BoolTarget _target;

private System.Action _onMacroChangeCallback;

private System.Action OnMacroChangeCallback => _onMacroChangeCallback ??= () => OnMacroChange();

protected override void AdditionnalRegister(bool toggle)
{
base.AdditionnalRegister(toggle);
_macro.RegisterUpdateCallback(OnMacroChangeCallback, toggle);
}

protected override void SetUp(StartingKit kit)
{
var sheet = _character.SafeGetObject();

// Here the kit index comes from the macro data, not the starting configurations table. The flag is
// false whenever the sheet, kit or index is missing.
if (sheet.IsNull() ||
 kit == null ||
 !_macro.TryGetStartingKitIndex(sheet, kit, out int index))
{
_target.SafeSetValue(false);
return;
}

_target.SafeSetValue(
_macro.GetIsStartingKitUnlocked(
sheet.UniqueId, index));
}

private void OnMacroChange() { SetUp(Current); }
}
}
