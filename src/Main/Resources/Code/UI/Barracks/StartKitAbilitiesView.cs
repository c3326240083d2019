/*
 * Passes the displayed kit's abilities to an ability list view, or null when no kit is set.
 */
using Rentetor.ValleLia.Characters.UI;
using Rentetor.ValleLia.Abilities;
using Rentetor.ValleLia.Characters;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.UI
{
[AddComponentMenu("ValleLia/Barracks/UI/StartKitAbilitiesView")]
internal class StartKitAbilitiesView : StartingKitUiElement
{
[SerializeField]
private AbilityListContextView _view;

protected override void SetUp(StartingKit instance) { _view.SetItems(instance?.abilities); }
}
}
