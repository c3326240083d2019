/*
 * Transition step that deletes the profile held in _toDelete through PlayerSave and waits for the
 * deletion to finish. It ends at once when the reference has no profile, and it leaves the
 * reference set.
 */
using System;
using System.Collections;
using Rentetor.Helpers.Coroutines;
using Rentetor.Tools;
using Rentetor.Tools.References;
using Rentetor.Tools.FSM;
using Rentetor.Tools.GUI;
using UnityEngine;
using UnityEngine.Events;

namespace Rentetor.ValleLia.PlayerRun.Profiles
{
  internal class DeleteProfileTransition : TransitionView
  {
    #region Serialized

    [SerializeField] private PlayerSave _playerSave;
    [SerializeField] private ProfileReference _toDelete;

    #endregion

    protected override IEnumerator GetRun()
    {
      var profile = _toDelete.Object?.profile;
      if(profile == null) yield break;

      yield return _playerSave.DeleteProfile(profile);
    }
  }
}
