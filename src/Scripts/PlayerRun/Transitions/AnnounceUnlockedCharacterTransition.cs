/*
 * Transition that takes the first character from the unlocked list, removes it, and publishes it
 * through a character reference so it can be announced. Each run takes one character, so repeated
 * runs go through the list in order until it is empty.
 */
#region Usings

using System.Collections;
using Rentetor.ValleLia.Characters;
using Rentetor.Tools.FSM;
using UnityEngine;

#endregion

namespace Rentetor.ValleLia.PlayerRun
{
	internal class AnnounceUnlockedCharacterTransition : TransitionView
	{
		[SerializeField] private CharacterReference _unlocked;
		[SerializeField] private CharacterList _unlockedCharacters;

		#region TransitionView implementation

		protected override IEnumerator GetRun()
		{
			// An empty list, or a missing asset, leaves both the list and the reference unchanged.
			if (_unlocked.IsNull() ||
				_unlockedCharacters.IsNull() ||
				!_unlockedCharacters.GetValue.TryGet(0, out CharacterSheet unit))
			{
				yield break;
			}

			_unlockedCharacters.Remove(unit);
			_unlocked.SetObject(unit);
		}

		#endregion
	}
}
