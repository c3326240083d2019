/*
 * Publishes the displayed kit's position in the referenced character's starting configuration to
 * an int target. It uses -1 when the kit, the character or the index is missing.
 */
using Rentetor.ValleLia.Characters;
using Rentetor.ValleLia.Characters.UI;
using Rentetor.Tools;
using Rentetor.Tools.ValueTarget;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.UI
{
[AddComponentMenu("ValleLia/Barracks/UI/StartKitIndexView")]
internal class StartKitIndexView : StartingKitUiElement
{
[SerializeField]
private CharacterReference _character;

[SerializeField]
private CharacterStartingConfigurationsTable _table;

[Space(6)]
[SerializeField]
private IntTarget _index;

protected override void SetUp(StartingKit instance)
{
if (instance == null || 
    _character.SafeGetObject().IsNull() ||
    !_table.TryGetStartingKitIndex(_character.SafeGetObject(), instance, out var index))
{
// -1 signals that no index was found.
_index.SafeSetValue(-1);
return;
}

_index.SafeSetValue(index);
}
}
}
