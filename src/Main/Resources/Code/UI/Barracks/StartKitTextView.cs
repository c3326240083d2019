/*
 * Shows localized text for the displayed starting kit, as chosen by the text table for the current
 * character sheet. The text is also recomputed whenever the character UI reports an update.
 */
using Rentetor.ValleLia.Characters;
using Rentetor.ValleLia.Characters.UI;
using Rentetor.Tools;
using Rentetor.Tools.Localization;
using Rentetor.Tools.ValueTarget;
using UnityEngine;
using System;

namespace Rentetor.ValleLia.PlayerRun.UI
{
[AddComponentMenu("ValleLia/Barracks/UI/StartKitTextView")]
internal class StartKitTextView : StartingKitUiElement
{
[SerializeField]
private StartingKitTextTable _text;

[SerializeField]
private CharacterSheetUI _character;

[Space(6)]
[SerializeField]
private LocalizeStringValueTarget _target;

private Action _onChangeCallback;

private Action OnChangeCallback =>
_onChangeCallback ??=
OnChange;

protected override void AdditionnalRegister(bool register)
{
base.AdditionnalRegister(register);
// Registration is skipped when no character UI is assigned.
_character.Safe()?.RegisterUpdateCallback(OnChangeCallback, register);
}

protected override void SetUp(StartingKit instance)
{
// The sheet may be null here and is passed to TryGetValue as is. A failed lookup sets the target
// to null.
var sheet = _character.Safe()?.GetInstance();
if (!_text.TryGetValue(sheet, instance, out var value))
{
    _target.SafeSetValue(null);
    return;
}

    _target.SafeSetValue(value);
}

private void OnChange() { SetUp(Current); }
}
}
