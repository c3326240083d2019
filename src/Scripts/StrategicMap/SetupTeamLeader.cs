/*
 * Transition step that sets the team leader reference to the party save's character at index 0 and
 * completes at once by returning null.
 */
using System.Collections;
using Rentetor.ValleLia.Characters;
using Rentetor.Tools.FSM;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.StrategicMap
{
  internal class SetupTeamLeader : TransitionView
  {
    #region Serialized

    [SerializeField] private PartySaveData _data;
    [SerializeField] private CharacterReference _teamLeader;

    #endregion

    protected override IEnumerator GetRun()
    {
      _teamLeader.SetObject(_data.GetCharacter(0));
      return null;
    }
  }
}
