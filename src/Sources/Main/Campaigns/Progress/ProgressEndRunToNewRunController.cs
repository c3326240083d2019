/*
 * When a transition starts running and the serialized current-transition condition holds, this
 * tells the platform progress manager that a run has started; the base handling runs first.
 */
using Rentetor.Tools.FSM;
using Seaven;
using UnityEngine;

public class ProgressEndRunToNewRunController : TransitionsController
{
    #region MONOBEHAVIOUR
    [SerializeField] private FsmCurrentTransitionCondition _transitionCondition;
    #endregion MONOBEHAVIOUR

    #region VIEW
    protected override void OnTransitionRunning(bool transitionRunning)
    {
        base.OnTransitionRunning(transitionRunning);
        if (transitionRunning && _transitionCondition.IsValid())
        {
            PlatformManager.Instance.GetProgressManager().RunStarted();
        }
    }
    #endregion VIEW
}
