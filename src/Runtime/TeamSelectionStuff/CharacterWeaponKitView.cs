/*
 * Shows the character's first starting kit (index 0) in both the starting-kit UI and the weapon
 * kits view. A null sheet, a missing configuration or an empty kit list leaves both views as they
 * were.
 */
using Rentetor.ValleLia.Characters;
using Rentetor.ValleLia.Characters.UI;
using Rentetor.ValleLia.PlayerRun;
using Rentetor.ValleLia.PlayerRun.UI;
using UnityEngine;

namespace Rentetor.ValleLia.TeamSelection
{
	[AddComponentMenu("MetalSlug/Team Selection/UI/CharacterWeaponKitView")]
	public class CharacterWeaponKitView : CharacterSheetUiElement
	{
		[SerializeField] private WeaponsStartKitsView _kit = null;
		[SerializeField] private StartingKitUI _startingKitUI = null;
		[SerializeField] private CharacterStartingConfigurationsTable _startConfiguration = null;

		protected override void SetUp(CharacterSheet sheet)
		{
			if (sheet == null || !_startConfiguration.TryGetStartingConfiguration(sheet, out CharacterStartingConfiguration config))
			{
				return;
			}
			
			if (config.kits.Count > 0)
			{
				// Always index 0, whichever kit was selected elsewhere.
				StartingKit kit = _startConfiguration.GetConfig(sheet, 0);
				_startingKitUI.SetInstance(kit);
				_kit.SetInstance(kit);
			}
		}
	}
}
