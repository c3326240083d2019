/*
 * Label that shows the id of the profile in _selectedProfile, or "None!" when nothing is selected.
 * It fills the text once in Awake, then subscribes so each change to the reference rewrites it,
 * and unsubscribes in OnDestroy.
 */
using Rentetor.ValleLia.PlayerRun.Profiles;
using Rentetor.Tools;
using Rentetor.Tools.References;
using TMPro;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.Profiles
{
  internal class SelectedProfileView : MonoBehaviour
  {
    #region Exposed

    [SerializeField] private ProfileReference _selectedProfile;
    [SerializeField] private TextMeshProUGUI _text;

    #endregion

    #region Events

    private System.Action OnProfileChanged => _onProfileChanged ??= SetText;

    private System.Action _onProfileChanged;

    #endregion

    
    private void Awake()
    {
      SetText();
      Register(true);
    }

    private void OnDestroy()
    {
      Register(false);
    }

    private void Register(bool toggle)
    {
      _selectedProfile.Listen(this, OnProfileChanged, toggle);
    }

    private void SetText()
    {
      var name = _selectedProfile.Object != null ? _selectedProfile.Object.id : "None!";
      _text.SetText(name);
    }
  }
}
