/*
 * State that lists every profile and waits for the player to pick one. Prepare empties the list
 * value, refills it from ProfilesData and shows the selector. A change to the selected reference
 * then makes that profile active and requests the next state. CleanUp hides the selector again.
 */
using System;
using Rentetor.Helpers.Coroutines;
using Values;
using Rentetor.Tools;
using Rentetor.Tools.FSM;
using Rentetor.Tools.GUI;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Rentetor.ValleLia.PlayerRun.Profiles
{
  public class SelectProfileController : StateController
  {
    #region Serialized
    
    [SerializeField] private ProfilesData _profiles;
    [SerializeField] private ProfileListValue _allProfiles;
    [SerializeField] private ProfileReference _selectedProfile;
    [SerializeField] private ProfileSelector _selector;

    #endregion

    #region Callbacks

    private Action OnSelectedAction => _onSelectedAction ??= OnSelected;
    
    private Action _onSelectedAction;

    #endregion
    
    protected override void AdditionalRegister(bool toggle)
    {
      // Listens to the reference itself, so any change to the selection, including one made by the
      // selector, reaches OnSelected.
      _selectedProfile.Listen(this, OnSelectedAction, toggle);
    }

    protected override void Prepare()
    {
      base.Prepare();
      
      _allProfiles.Clear();
      _profiles.FillProfiles(_allProfiles.GetValue);
      _selector.Show(true);
    }

    protected override void Activate()
    { }

    protected override void Deactivate()
    { }

    protected override void CleanUp()
    {
      _selector.Show(false);
    }

    private void OnSelected()
    {
      // A null selection is ignored, so clearing the reference does not advance the state.
      if (_selectedProfile.Object == null) return;
      _profiles.SetActiveProfile(_selectedProfile.Object?.profile);
      TryRequestNextState();
    }
  }
}
