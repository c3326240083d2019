/*
 * Publishes the starting kits of the current character sheet to a kit list target, one per kit
 * index of its starting configuration, or clears the target when there is no sheet or
 * configuration.
 */
using Rentetor.ValleLia.Characters;
using Rentetor.ValleLia.Characters.UI;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.UI
{
[AddComponentMenu("ValleLia/Barracks/UI/CharacterStartKitsListView")]
internal class CharacterStartKitsListView : CharacterSheetUiElement
{
[SerializeField]
private CharacterStartingConfigurationsTable _startConfiguration;

[Header("Output")]
[SerializeField]
private StartingKitList _kitList;

protected override void SetUp(CharacterSheet sheet)
{
if (sheet == null || !_startConfiguration.TryGetStartingConfiguration(sheet, out var configuration))
{
_kitList.Clear();
return;
}

int count = configuration.kits.Count;

// The target's own list is cleared and refilled in place, then handed back through Set so the
// update is published.
var list = _kitList.GetValue;
list.Clear();
for (int i = 0; i < count; i++)
{
    var kit = _startConfiguration.GetConfig(sheet, i);
    list.Add(kit);
}

_kitList.Set(list);
}
}
}
