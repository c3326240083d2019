/*
 * Transition that rebuilds two character lists from the player's roster. A character becomes
 * available when the macro data knows its unlock state, and is also marked unlocked when that
 * state is true. The unlocked list is therefore always a subset of the available list, in roster
 * order.
 */
#region Usings

using System.Collections;
using System.Collections.Generic;
using Rentetor.ValleLia.Characters;
using Rentetor.Tools.FSM;
using UnityEngine;
using Values;

#endregion

namespace Rentetor.ValleLia.PlayerRun
{
	internal class FillAvailableCharactersTransition : TransitionView
	{
		[SerializeField] private CharacterList _playerCharacters;
		[SerializeField] private MacroData _macro;
		[SerializeField] private CharacterList _availableCharacters;
		[SerializeField] private CharacterList _unlockedCharacters;
		[SerializeField] private CharacterList _forceUnlockedCharacter;

		#region TransitionView implementation

		protected override IEnumerator GetRun()
		{
			List<CharacterSheet> availableList = _availableCharacters.GetValue;
			// Both lists are cleared in place before refilling, so entries from an earlier run
			// never carry over.
			availableList.Clear();
			List<CharacterSheet> unlockedList = _unlockedCharacters.GetValue;
			unlockedList.Clear();

			foreach (CharacterSheet sheet in _playerCharacters.GetValue)
			{
				// A false return means the macro data has no entry for this character, so it is
				// neither available nor unlocked.
				if (_macro.GetIsUnlockedCharacter(sheet.UniqueId, out bool isUnlocked) == false)
				{
					continue;
				}

				availableList.Add(sheet);
				if (isUnlocked)
				{
					unlockedList.Add(sheet);
				}
			}

			// The in-place edits are written back through Set so the list assets get the final
			// contents.
			_availableCharacters.Set(availableList);
			_unlockedCharacters.Set(unlockedList);

			yield break;
		}

		#endregion
	}
}
