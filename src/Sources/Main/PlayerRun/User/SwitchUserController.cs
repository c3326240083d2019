/*
 * While its state is active, this listens for the switch-user input and asks the platform's user
 * engagement manager to switch user. It does so only where that manager reports that engagement is
 * needed.
 */
using Rentetor.Tools.FSM;
using Rentetor.Tools.Inputs;
using Seaven;
using UnityEngine;
using UnityEngine.InputSystem;

public class SwitchUserController : StateController
{
    #region MONOBEHAVIOUR
    [SerializeField] protected InputActionValueRef _switchUserAction;
    #endregion MONOBEHAVIOUR

    #region VIEW
    protected override void Activate()
    {
        if (PlatformManager.Instance.GetUserEngagementManager().NeedUserEngagement())
        {
            _switchUserAction.SafeRegisterPerform(OnSwitchUserActionCallback, true);
        }
    }

    protected override void CleanUp() { }

    protected override void Deactivate()
    {
        // This repeats the check in Activate, so the callback is unregistered only in the case
        // where it was registered.
        if (PlatformManager.Instance.GetUserEngagementManager().NeedUserEngagement())
        {
            _switchUserAction.SafeRegisterPerform(OnSwitchUserActionCallback, false);
        }
    }

    private void OnSwitchUserActionCallback(InputAction action)
    {
        Debug.Log("OnSwitchUserActionCallback");
        PlatformManager.Instance.GetUserEngagementManager().SwitchUser();
    }
    #endregion VIEW
}
