/*
 * Drives a state in which the player types a name and creates a new profile. Prepare clears the
 * field and shows the panel, and each edit re-checks the name, which switches the validate button
 * and the invalid-name feedback on or off. Validate can be reached from the button or from
 * submitting the field. It asks ProfilesData to create the profile. On success it seeds the random
 * generators, stores and activates the profile, and requests the next state. Cancel can come from
 * the button or from an edit that ended by cancelling. It requests the next state without creating
 * anything.
 */
using System;
using Rentetor.Helpers.Coroutines;
using Rentetor.Tools;
using Rentetor.Tools.FSM;
using Rentetor.Tools.GUI;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Random = UnityEngine.Random;
using Values;
using Object = UnityEngine.Object;

namespace Rentetor.ValleLia.PlayerRun.Profiles
{
  public class CreateProfileController : StateController
  {
    #region Serialized
    
    [SerializeField] private ProfilesData _profiles;
    [SerializeField] private ProfileReference _selectedProfile;
    [SerializeField] private RandomThreadAsset _masterRandom;
    [SerializeField] private CanvasFade _panel;
    [SerializeField] private LButton _validate;
    [SerializeField] private LButton _cancel;
    [SerializeField] private TMP_InputField _newProfile;
    [SerializeField] private GameObject _invalidNameFeedback;

    #endregion
    
    #region Callbacks

    /// <summary>
    /// Each callback is built once on first access and reused for every later registration.
    /// </summary>
    private UnityAction<string> OnSubmitCallback =>
      _onSubmitCallback ??= new UnityAction<string>(OnSubmit);

    private UnityAction<string> OnCancelCallback =>
      _onCancelCallback ??= new UnityAction<string>(OnCancel);

    private UnityAction<string> OnChangeCallback =>
      _onChangeCallback ??= new UnityAction<string>(OnChange);
    
    private Action OnValidateAction => _onValidateAction ??= Validate;
    private Action CancelAction => _cancelAction ??= Cancel;
    
    private UnityAction<string> _onSubmitCallback;
    private UnityAction<string> _onCancelCallback;
    private UnityAction<string> _onChangeCallback;
    private Action _onValidateAction;
    private Action _cancelAction;

    #endregion
    
    /// <summary>
    /// Called with true to subscribe and with false to unsubscribe. onEndEdit goes to OnCancel,
    /// which acts only when the edit was cancelled.
    /// </summary>
    protected override void AdditionalRegister(bool toggle)
    {
      _validate.Listen(OnValidateAction, toggle);
      _cancel.Listen(CancelAction, toggle);
      _newProfile.onSubmit.Listen(OnSubmitCallback, toggle);
      _newProfile.onEndEdit.Listen(OnCancelCallback, toggle);
      _newProfile.onValueChanged.Listen(OnChangeCallback, toggle);
    }

    protected override void Prepare()
    {
      base.Prepare();
      
      _newProfile.text = string.Empty;
      _panel.FadeImmediate(true);
      
      // Runs after the field is cleared. Empty text counts as Empty, so the validate button is
      // disabled and the invalid-name feedback is hidden.
      CheckValidInput();
    }

    protected override void Activate()
    {
      _newProfile.ActivateInputField();
    }

    protected override void Deactivate()
    {
      _newProfile.DeactivateInputField(false);
    }

    protected override void CleanUp()
    {
      _panel.FadeImmediate(false);
    }

    private void OnSubmit(string input)
    {
      // Submitting an empty or rejected name only refreshes the button and the feedback.
      if(!CheckValidInput()) return;
      Validate();
    }

    private void OnCancel(string input)
    {
      // onEndEdit also fires when editing ends normally. wasCanceled limits this to a cancelled
      // edit.
      if (!_newProfile.wasCanceled) return;
      Cancel();
    }

    private void OnChange(string input)
    {
      CheckValidInput();
    }

    private void Validate()
    {
      // Creation can still fail here. When it does, the invalid-name feedback is shown and the
      // state stays active.
      if (_profiles.TryCreateProfile(_newProfile.text, out var newProfile))
      {
        InitRandom();
        _selectedProfile.SetProfile(newProfile);
        _profiles.SetActiveProfile(newProfile);
        Exit();
      }
      else
      {
        _invalidNameFeedback.SafeSetActive(true);
      }
    }

    private void Cancel()
    {
      Exit();
    }

    private void Exit()
    {
      TryRequestNextState();
    }

    private void InitRandom()
    {
      // Casting Ticks to int keeps only its low 32 bits. The same value seeds Unity's global
      // Random and, when one is assigned, the master random thread.
      var ticks = (int) DateTime.Now.Ticks;
      Random.InitState(ticks);
      
      if(_masterRandom.IsNull())
        return;
      
      _masterRandom.InitSeed(ticks);
    }

    private bool CheckValidInput()
    {
      // The result is Valid if ProfilesData accepts the text. Otherwise empty text gives Empty and
      // anything else gives Invalid. Example: an empty field gives Empty, so the button is
      // disabled but no feedback is shown.
      var inputType = _profiles.IsValidNewProfile(_newProfile.text) 
        ? EInputValidation.Valid 
        : _newProfile.text.IsNullOrEmpty() ? EInputValidation.Empty : EInputValidation.Invalid;
      
      
      _validate.SafeSetInteractable(inputType == EInputValidation.Valid);
      _invalidNameFeedback.SafeSetActive(inputType == EInputValidation.Invalid);

      return inputType == EInputValidation.Valid;
    }

    private enum EInputValidation
    {
      Empty,
      Invalid,
      Valid
    }
  }
}
