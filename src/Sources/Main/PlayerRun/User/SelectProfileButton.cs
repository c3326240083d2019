/*
 * Turns the profile button into a user-switch trigger on platforms that need user engagement. It
 * disables the state activator and routes clicks to the engagement manager's SwitchUser.
 */
using System;
using Rentetor.Tools.FSM;
using Rentetor.Tools.GUI;
using Seaven;
using UnityEngine;

public class SelectProfileButton : MonoBehaviour
{
    #region MONOBEHAVIOUR
    [SerializeField] private StateActivator _stateActivator;
    [SerializeField] private LButton _button;
    #endregion MONOBEHAVIOUR

    #region DATA
    private Action _onClickAction;
    /// <summary>
    /// Created on first read and cached, so every access yields the same delegate instance.
    /// </summary>
    private Action OnClickAction => _onClickAction ?? (_onClickAction = OnClick);
    #endregion DATA



    #region VIEW
    private void Start()
    {
        if (PlatformManager.Instance.GetUserEngagementManager().NeedUserEngagement())
        {
            _stateActivator.enabled = false;
            _button.Listen(OnClickAction, true);
        }
    }

    private void OnClick()
    {
        PlatformManager.Instance.GetUserEngagementManager().SwitchUser();
    }
    #endregion VIEW
}
