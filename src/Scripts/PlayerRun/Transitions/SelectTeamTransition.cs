/*
 * Transition that turns the team picked on the selection screen into a new game. For each picked
 * character it adds the character to the party save with its starting kit, gives it the difficulty
 * abilities and fills its weapon slot ammo. It then copies the team into the campaign selector,
 * clears the selection, starts a new game in the player save and waits for a full save. The
 * coroutine waits for each character's ammo setup, so characters are set up one after another.
 */
#region Usings

using System.Collections;
using System.Collections.Generic;
using Rentetor.ValleLia.Abilities;
using Rentetor.ValleLia.Characteristics;
using Rentetor.ValleLia.Characters;
using Rentetor.ValleLia.Difficulty;
using Rentetor.ValleLia.PlayerRun.ArsenalMod;
using Rentetor.ValleLia.TeamSelection;
using Rentetor.ValleLia.Weapons;
using Rentetor.Tools;
using Rentetor.Tools.FSM;
using UnityEngine;

#endregion

namespace Rentetor.ValleLia.PlayerRun
{
	internal class SelectTeamTransition : TransitionView
	{
		[SerializeField] private TeamConfig _players;
		[SerializeField] private PartySaveData _playerParty;
		[SerializeField] private PlayerSave _save;
		[SerializeField] private CharacterStartingConfigurationsTable _startingConfigurationsTable;
		[SerializeField] private WeaponSlotsConstraints _slots;
		[SerializeField] private CharacteristicWeaponModifiersFactory _characteristicWeaponModifiersFactory;
		[SerializeField] private WeaponsTable _weaponsTable;
		[SerializeField] private Characteristic _maxAmmo;
		[SerializeField] private TeamConfig _playersCampaignSelector;
		[SerializeField] private PlayerDifficultyTable _difficultyModifiers;

		#region TransitionView implementation

		protected override IEnumerator GetRun()
		{
			// One pooled ability list is shared by every character and released only after the
			// loop, so all characters receive the same difficulty abilities.
			using (_difficultyModifiers.PoolAbilities(out var abilities))
			{
				for (int index = 0; index < _players.Count; index++)
				{
					CharacterConfig playerSave = _players[index];
					// The kit index read from the party save picks which starting configuration
					// the character gets.
					_playerParty.TryGetStartingKitIndex(playerSave.Sheet, out var kitIndex);
					var kit = _startingConfigurationsTable.GetConfig(playerSave.Sheet, kitIndex);
					_playerParty.AddCharacter(playerSave.Sheet, kit);
					// The team index is passed as the party position, so these abilities go to the
					// party member at the same position.
					SetDifficultyModifiers(index, abilities);
					yield return InitStartingAmmo(playerSave.Sheet);
				}
			}

			// The team is copied into the campaign selector before the selection sheets are
			// cleared; reversing the order would copy a cleared team.
			_playersCampaignSelector.Clear();
			_playersCampaignSelector.AddRange(_players.GetValue);
			_players.ClearSheets();

			// NewGame runs after the party is fully built, and SaveAll is waited on, so the
			// transition ends only when the save has finished.
			_save.NewGame();
			yield return _save.SaveAll();
		}

		#endregion

		private IEnumerator InitStartingAmmo(CharacterSheet sheet)
		{
			// Each weapon slot is set up in turn and waited on, using the max-ammo characteristic,
			// the weapons table and the weapon modifiers factory.
			for (int i = 0; i < _slots.SlotsCount; i++)
			{
				string slotId = _slots.SlotId(i);
				yield return _playerParty.InitWeaponSlotStartingAmmo(sheet, slotId, _maxAmmo, _weaponsTable,
					_characteristicWeaponModifiersFactory);
			}
		}

		private void SetDifficultyModifiers(int index, List<Ability> abilities)
		{
			foreach (Ability ability in abilities)
			{
				_playerParty.AddNewAbility(index, ability);
			}
		}
	}
}
