/*
 * Pushes a character price's credit and token parts into UI outputs: flags, amounts, formatted
 * texts, an achievement condition view and an overall can-pay flag. Credit checks ask the macro
 * data without a character, while token checks and the final payment check use the current sheet's
 * UniqueId. SetUp reruns when the macro data reports an update and whenever another view assigns
 * Price. Each run releases the previous achievement context before looking up a new one.
 */
using System;
using Rentetor.ValleLia.Characters;
using Rentetor.ValleLia.Characters.UI;
using Rentetor.ValleLia.PlayerRun.Achievements;
using Rentetor.ValleLia.PlayerRun.Narration;
using Rentetor.Tools;
using Rentetor.Tools.Extensions;
using Rentetor.Tools.GUI;
using Rentetor.Tools.Localization;
using Rentetor.Tools.ValueTarget;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.UI
{
internal class CharacterPriceView : CharacterSheetUiElement
{
/// <summary>
/// These names are the placeholders filled by LFormatSmart, and the default formats refer to them
/// as {Credits} and {Tokens}, so renaming one means editing the matching format strings.
/// </summary>
private const string CreditPriceID = "Credits";
private const string TokenPriceID = "Tokens";

[SerializeField]
private MacroData _macro;

[SerializeField]
private DisplayAchievement _displayAchievement;

[SerializeField]
private CharacterMacroPrice _price;

[Header("Output")]
[SerializeField]
private BoolTarget _useCredit;

[SerializeField]
private IntTarget _creditAmount;

[SerializeField]
private BoolTarget _enoughCredit;

[SerializeField]
private RentetorText _creditText;

[SerializeField]
private string _creditFormat = "${Credits}";

[Space(6)]
[SerializeField]
private BoolTarget _useToken;

[SerializeField]
private IntTarget _tokenAmount;

[SerializeField]
private BoolTarget _enoughToken;

[SerializeField]
private RentetorText _tokenText;

[SerializeField]
private string _tokenFormat = "{Tokens}";

[Space(6)]
[SerializeField]
private BoolTarget _canPay;

[SerializeField]
private BoolTarget _hasAchievementCondition;

[SerializeField]
private AchievementContextUI _achievementView;

private Action _onMacroChangeCallback;

private AchievementContext _achievementContext;

/// <summary>
/// Built once, so every register and unregister call gets the same delegate instance.
/// </summary>
private Action OnMacroChangeCallback => _onMacroChangeCallback ??= OnMacroChange;

protected override void AdditionnalRegister(bool toggle)
{
base.AdditionnalRegister(toggle);
// Forwards toggle to the macro data, so while registered any macro change reruns SetUp for the
// current sheet.
_macro.RegisterUpdateCallback(OnMacroChangeCallback, toggle);
}

public CharacterMacroPrice Price
{
get => _price;
// Assigning a price refreshes every output at once against the current sheet, which is how the kit
// and promotion views drive this one.
set
{
_price = value;
SetUp(Current);
}
}

protected override void SetUp(CharacterSheet instance)
{
// A positive credit turns the credit row on, for example Credit 0 sets _useCredit false while
// _creditAmount still receives 0.
_useCredit.SafeSetValue(_price.Credit > 0);
_creditAmount.SafeSetValue(_price.Credit);
_enoughCredit.SafeSetValue(_macro.CanPay(_price.Credit));
SetFormattedText(_creditText, _creditFormat, CreditPriceID, _price.Credit);

var condition = _price.Condition;

// The old context goes through TryDispose and the field takes its result before TryGetContext may
// overwrite it as an out argument.
_achievementContext = _achievementContext.TryDispose();
bool returned = condition.IsNotNull() && _displayAchievement.TryGetContext(condition, out _achievementContext);

// This flag reflects only whether a condition exists, not whether a context was found for it.
_hasAchievementCondition.SafeSetValue(condition.IsNotNull());
_achievementView.Safe()?.SetInstance(_achievementContext);

// Without a sheet there is no id for the token checks, so token outputs are cleared and paying
// depends on credits alone plus a zero token cost. For example Token 0 with enough credits gives
// true, and Token 2 gives false.
if (instance.IsNull())
{
_useToken.SafeSetValue(false);
_tokenAmount.SafeSetValue(0);
_enoughToken.SafeSetValue(false);
_tokenText.SafeSetText(null);
_canPay.SafeSetValue(_macro.CanPay(_price.Credit) && _price.Token <= 0);
return;
}

string id = instance.UniqueId;
_useToken.SafeSetValue(_price.Token > 0);
_tokenAmount.SafeSetValue(_price.Token);
_enoughToken.SafeSetValue(_macro.CanPay(id, _price.Token));
SetFormattedText(_tokenText, _tokenFormat, TokenPriceID, _price.Token);
// The overall result asks CanPay with the whole price for this character instead of combining the
// separate credit and token results.
_canPay.SafeSetValue(_macro.CanPay(id, _price));
}

private void OnMacroChange() { SetUp(Current); }

/// <summary>
/// Does nothing when no text is assigned, otherwise substitutes value into the placeholder named
/// id.
/// </summary>
private void SetFormattedText<T>(RentetorText text, string format, string id, T value)
{
if (text.IsNull())
{
return;
}

string lformat = LocalizationUtilities.LFormatSmart(format, id, value, null);
text.SetText(lformat);
}
}
}
