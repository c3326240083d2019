/*
 * Transition step that rebuilds the player character list from the party save. It clears the
 * selected character, empties the list and refills it from PartySaveData, all before returning
 * null as its run.
 */
using System.Collections;
using Rentetor.ValleLia.Characters;
using Rentetor.Tools.FSM;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.StrategicMap
{
  internal class LoadPlayerCharacters : TransitionView
  {
    #region Serialized

    [SerializeField] private PartySaveData _data;
    [SerializeField] private CharacterList _playerCharacters;
    [SerializeField] private CharacterReference _selectedCharacter;

    #endregion

    protected override IEnumerator GetRun()
    {
      _selectedCharacter.SetObject(null);
      _playerCharacters.Clear();
      _data.FillPlayerCharacters(_playerCharacters);

      return null;
    }
  }
}
