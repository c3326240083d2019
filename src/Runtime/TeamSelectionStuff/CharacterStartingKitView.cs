using Rentetor.ValleLia.Characters;
using Rentetor.ValleLia.Characters.UI;
using Rentetor.ValleLia.PlayerRun;
using Rentetor.Tools;
using Rentetor.Tools.GUI;
using UnityEngine;

namespace Rentetor.ValleLia.TeamSelection
{
	[AddComponentMenu("MetalSlug/Team Selection/UI/CharacterStartingKitView")]
	internal class CharacterStartingKitView : CharacterSheetUiElement
	{
		[SerializeField] private MacroData _macro = null;
		[SerializeField] private CharacterStartingConfigurationsTable _startConfiguration = null;
		[SerializeField] private CharacterStartingKitRuntimeTable _selectedStartingKit = null;
		[SerializeField] private StartingKitUI _kit = null;
		[SerializeField] private LButton _prevKit = null;
		[SerializeField] private LButton _nextKit = null;

		private System.Action _onPrevious = null;
		private System.Action _onNext = null;
		private System.Action OnPrevious => _onPrevious ?? (_onPrevious = Previous);
		private System.Action OnNext => _onNext ?? (_onNext = Next);

		protected override void AdditionnalRegister(bool toggle)
		{
			base.AdditionnalRegister(toggle);
			_prevKit.Listen(OnPrevious, toggle);
			_nextKit.Listen(OnNext, toggle);
		}

		protected override void SetUp(CharacterSheet sheet)
		{
			// Without a sheet or a starting configuration, both arrows are disabled and hidden and
			// the kit view is cleared.
			if (sheet == null || !_startConfiguration.TryGetStartingConfiguration(sheet, out CharacterStartingConfiguration config))
			{
				_prevKit.SafeSetInteractable(false);
				_nextKit.SafeSetInteractable(false);
				_prevKit.SafeSetGameobjectActive(false);
				_nextKit.SafeSetGameobjectActive(false);
				_kit.SetInstance(null);
				return;
			}
			string sheetId = sheet.UniqueId;
			//	First, try to get the last selected kit index
			if (!_selectedStartingKit.TryGetValue(sheet, out int kitIndex)
			//	if the index won't match anything (no index set, or the character has suddently less kits than the character memory),
			//	or if the previous selected kit is locked
			|| !_macro.GetIsStartingKitUnlocked(sheetId, kitIndex))
			{
				//	set the kit index to 0 and update the character's view
				_selectedStartingKit[sheet] = kitIndex = 0;
				// Raises the sheet's update callback so views bound to this sheet can pick up the
				// index reset to 0.
				sheet.Safe().CallUpdateCallback();
			}
			//	get the corresponding starting kit with the previous set up index
			StartingKit kit = _startConfiguration.GetConfig(sheet, kitIndex);
			// Interactability depends on the total kit count. Arrow visibility below depends only
			// on unlocked kits.
			bool hasFlippableKit = config.kits.SafeCount() > 1;
			//	count the kits that are unlocked
			int unlockedKitCount = 0;
			for (int i = 0, count = config.kits.SafeCount(); i < count; i++)
			{
				// When the table has no index for a kit, its position in the list is used for the
				// unlock check.
				if (!_startConfiguration.TryGetStartingKitIndex(sheet, config.kits[i], out int actualKitIndex))
				{
					//	if we can't find the kit index, then we will change current kit index to match the index given
					actualKitIndex = i;
				}
				if (_macro.GetIsStartingKitUnlocked(sheetId, actualKitIndex))
				{
					unlockedKitCount++;
				}
			}


			//	hide the arrow if there is only one available kit
			if (unlockedKitCount > 1)
			{
				_prevKit.SafeSetGameobjectActive(true);
				_nextKit.SafeSetGameobjectActive(true);
			}
			else
			{
				_prevKit.SafeSetGameobjectActive(false);
				_nextKit.SafeSetGameobjectActive(false);
			}
			_prevKit.SafeSetInteractable(hasFlippableKit);
			_nextKit.SafeSetInteractable(hasFlippableKit);
			_kit.SetInstance(kit);
		}

		private void Previous() => Cycle(false);
		private void Next() => Cycle(true);

		private void Cycle(bool next)
		{
			// Cycling does nothing with no current sheet, with no configuration, or with one kit
			// or fewer.
			if (Current == null || !_startConfiguration.TryGetStartingConfiguration(Current, out CharacterStartingConfiguration config) || config?.kits.SafeCount() <= 1)
			{
				return;
			}
			_selectedStartingKit.TryGetValue(Current, out int selectedKitIndex);
			using (PoolableList<int>.Pool(out var indexes))
			{
				foreach (var kit in config.kits)
				{
					_startConfiguration.TryGetStartingKitIndex(Current, kit, out int index);
					// Duplicate indexes are dropped, so each kit index is visited once per lap.
					indexes.AddNotNullNoDuplicate(index);
				}
				// Keeps stepping in the chosen direction and skips locked kits until an unlocked
				// index is reached.
				do
				{
					int currentIndex = indexes.IndexOf(selectedKitIndex);
					int newIndex = indexes.Cycle(currentIndex, !next);
					selectedKitIndex = indexes[newIndex];
				}
				while (!_macro.GetIsStartingKitUnlocked(Current.UniqueId, selectedKitIndex));
			}

			_selectedStartingKit[Current] = selectedKitIndex;
			// Stores the choice before raising the sheet's callback, so views refreshed by it read
			// the new index.
			Current.CallUpdateCallback();
		}
	}
}
