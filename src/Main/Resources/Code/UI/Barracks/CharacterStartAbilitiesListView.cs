/*
 * Shows one tooltip item per starting ability of a character sheet. SetUp gathers the abilities of
 * every kit in the sheet's starting configuration into a pooled list, has the pooler size _items
 * to that count and then assigns abilities to items by index. A null sheet frees every item.
 */
using System.Collections.Generic;
using Rentetor.ValleLia.Abilities;
using Rentetor.ValleLia.Abilities.Descriptions;
using Rentetor.ValleLia.Characters;
using Rentetor.ValleLia.Characters.UI;
using Rentetor.Tools;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.UI
{
[AddComponentMenu("ValleLia/Barracks/UI/CharacterStartAbilitiesListView")]
internal class CharacterStartAbilitiesListView : CharacterSheetUiElement
{
[SerializeField]
private CharacterStartingConfigurationsTable _startConfiguration;

[SerializeField]
private AbilityItemViewPooler _pooler;

[SerializeField]
private List<AbilityTooltipItemView> _items;

protected override void SetUp(CharacterSheet sheet)
{
if (sheet == null)
{
    _pooler.FreeOrGetCount(_items, 0);
    return;
}

using var startAbilitiesPool = PoolableList<Ability>.Pool();
FillStartAbility(sheet, startAbilitiesPool.List);

int count = startAbilitiesPool.List.Count;

// The loop below indexes _items directly, so it depends on this call leaving at least count
// entries.
_pooler.FreeOrGetCount(_items, count);

for (int i = 0; i < count; i++) 
{
    Ability ability = startAbilitiesPool.List[i];
    _items[i].SetAbility(ability);
}
}

private void FillStartAbility(CharacterSheet sheet, List<Ability> startAbilities)
{
// With no configuration the list stays empty, so SetUp ends up freeing every item.
if (!_startConfiguration.TryGetStartingConfiguration(sheet, out var configuration)) 
{
    return;
}

int count = configuration.kits.Count;
for (int i = 0; i < count; i++) 
{
    // The same list is passed for every kit index, so abilities of all kits are gathered into it
    // in kit order.
    _startConfiguration.FillAbilities(sheet, startAbilities, i);
}
}

[System.Serializable]
private class AbilityItemViewPooler : BehaviourPooler<AbilityTooltipItemView>
{
    private AbilityItemViewPooler(int count) : base(count) { }
}
}
}
