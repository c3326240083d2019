/*
 * A transition step that reloads weapons when an ammo reward is applied. If the character
 * reference holds a character, only that character is reloaded; otherwise every character in the
 * party is reloaded. Each reloaded character's update callback is then called so its listeners
 * refresh. The whole step finishes within one call.
 */
using System.Collections;
using System.Collections.Generic;
using Rentetor.ValleLia.Characters;
using Rentetor.ValleLia.TacticMap;
using Rentetor.ValleLia.TacticMap.UI;
using Rentetor.Tools;
using Rentetor.Tools.FSM;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.Ammo 
{
	internal class ApplyAmmoReward : TransitionView 
	{
		[SerializeField] private PartySaveData _playerParty;
		[SerializeField] private CharacterReference _character;
		
		protected override IEnumerator GetRun() 
		{
			var character = _character.SafeGetObject();
			if (character.IsNotNull())
			{
				_playerParty.ReloadWeapons(character);
				character.CallUpdateCallback();
			}
			else
			{
				for (int i = 0; i < _playerParty.Count; i++)
				{
					var c = _playerParty.GetCharacter(i);
					_playerParty.ReloadWeapons(c);
					c.CallUpdateCallback();
				}
			}
			yield break;
		}
	}
}
