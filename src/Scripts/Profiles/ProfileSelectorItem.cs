/*
 * Selector item for one profile that adds a delete button. Pressing the button writes this item's
 * entry into the _toDelete reference, the same kind of reference the delete state and transition
 * read.
 */
using Rentetor.ValleLia.PlayerRun.Profiles;
using Rentetor.Tools.GUI;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.Profiles
{
  internal class ProfileSelectorItem : SelectorItem<ProfileEntry>
  {
    #region Serialized

    [SerializeField] private ProfileReference _toDelete;
    [SerializeField] private LButton _deleteButton;

    #endregion
    
    #region Callbacks

    private System.Action OnDeleteAction => _onDeleteAction ??= OnDelete;
    private System.Action _onDeleteAction;

    #endregion

    
    protected override void Register(bool toggle)
    {
      // The base registration runs first, and the delete listener then follows the same subscribe
      // or unsubscribe toggle.
      base.Register(toggle);
      
      _deleteButton.Listen(OnDeleteAction, toggle);
    }

    private void OnDelete()
    {
      _toDelete.SetObject(Item);
    }
  }
}
