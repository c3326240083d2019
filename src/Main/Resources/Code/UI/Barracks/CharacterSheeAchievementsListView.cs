/*
 * Rebuilds the achievement contexts shown for a character sheet. A reused list is emptied with
 * FreeAndClear, the sheet's abilities are pooled from the pools table, DisplayAchievement fills
 * contexts from sheet and abilities, and the list goes to the list controller.
 */
using System.Collections.Generic;
using Rentetor.ValleLia.Characters;
using Rentetor.ValleLia.Characters.UI;
using Rentetor.ValleLia.PlayerRun.Achievements;
using Rentetor.Tools;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.UI
{
internal class CharacterSheeAchievementsListView : CharacterSheetUiElement
{
[SerializeField]
private DisplayAchievement _displayAchievement;

[SerializeField]
private CharacterAbilityPoolsTable _poolsTable;

[Space(4)]
[SerializeField]
private AchievementContextListControllerWrapper _target;

private List<AchievementContext> _contexts;

private List<AchievementContext> Contexts => _contexts ??= new List<AchievementContext>();

protected override void SetUp(CharacterSheet instance)
{
    var contexts = Contexts;
    contexts.FreeAndClear();

    // The pooled abilities live only inside this using block, so Fill has to run here.
    using (_poolsTable.PoolAbilities(instance, out var abilities))
    {
        _displayAchievement.Fill(instance, abilities, contexts);
    }

    _target.SetItems(contexts);
}
}
}
