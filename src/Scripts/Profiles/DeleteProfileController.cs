/*
 * Runs a confirmation state for deleting the profile held in _toDelete. Validate starts a
 * coroutine that waits for PlayerSave to delete that profile and then exits. Cancel exits at once.
 * Exit clears the reference before requesting the next state, so a later delete must set it again.
 */
using System;
using System.Collections;
using Rentetor.Helpers.Coroutines;
using Rentetor.Tools;
using Rentetor.Tools.FSM;
using Rentetor.Tools.GUI;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Rentetor.ValleLia.PlayerRun.Profiles
{
  internal class DeleteProfileController : StateController
  {
    #region Serialized
    
    [SerializeField] private PlayerSave _playerSave;
    [SerializeField] private ProfileReference _toDelete;
    [SerializeField] private CanvasFade _panel;
    [SerializeField] private LButton _validate;
    [SerializeField] private LButton _cancel;

    #endregion

    #region Callbacks

    private Action OnValidateAction => _onValidateAction ??= Validate;
    private Action CancelAction => _cancelAction ??= Cancel;
    
    private Action _onValidateAction;
    private Action _cancelAction;

    #endregion

    private WaitForRentetorCoroutine _deleteRoutine;
    
    protected override void AdditionalRegister(bool toggle)
    {
      _validate.Listen(OnValidateAction, toggle);
      _cancel.Listen(CancelAction, toggle);
    }

    protected override void Prepare()
    {
      base.Prepare();
      
      _panel.FadeImmediate(true);
    }

    protected override void Activate()
    { }

    protected override void Deactivate()
    { }

    protected override void CleanUp()
    {
      _panel.FadeImmediate(false);
    }

    private void Validate()
    {
      // Repeated presses are ignored while a deletion coroutine is still running.
      if (!_deleteRoutine.IsNullOrStopped()) return;

      var profile = _toDelete.Object?.profile;
      // When there is no profile to delete, the state stays active until Cancel is used.
      if (profile == null) return;
      
      _deleteRoutine = CoroutineHelper.StartCoroutine(DeleteProfileRoutine(profile));
    }

    private void Cancel()
    {
      Exit();
    }

    private void Exit()
    {
      _toDelete.SetObject((ProfileEntry) null);
      TryRequestNextState();
    }

    #region Routine

    private IEnumerator DeleteProfileRoutine(ProfilesData.ProfileData profile)
    {
      yield return _playerSave.DeleteProfile(profile);
      Exit();
    }

    #endregion
  }
}
