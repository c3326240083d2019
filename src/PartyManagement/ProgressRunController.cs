/*
 * State controller that reports run progress to the platform progress manager when its state ends.
 * Activation and cleanup do nothing. On deactivation it checks the new-game exit condition first
 * and reports a started run. Only if that condition is not valid does it check the continue
 * condition and report a resumed run.
 */
using Rentetor.Attributes.Drawers;
using Rentetor.ValleLia.Characters;
using Rentetor.Tools.FSM;
using UnityEngine;
using Values;

namespace Rentetor.ValleLia.PlayerRun
{
    public class ProgressRunController : StateController
    {
        [SerializeField]
        private FsmExitStateCondition _continueExitStateCondition = null;
        [SerializeField]
        private FsmExitStateCondition _newGameExitStateCondition = null;
        
        [SerializeField]
        private FullRunData _fullRunData = null;

        protected override void Activate()
        {
        }

        protected override void Deactivate()
        {
            // The early return makes the reports exclusive. If both conditions are valid, only
            // RunStarted is sent; if neither is valid, nothing is sent.
            if (_newGameExitStateCondition.IsValid())
            {
                Seaven.PlatformManager.Instance.GetProgressManager().RunStarted();

                return;
            }

            if (_continueExitStateCondition.IsValid())
            {
                Seaven.PlatformManager.Instance.GetProgressManager().RunResumed();
            }
        }

        protected override void CleanUp()
        {
        }
    }
}
