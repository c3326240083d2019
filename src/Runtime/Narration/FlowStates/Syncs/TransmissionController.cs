/*
 * A state controller that asks the state machine for the next state on each update in which the
 * narration pass input is triggered. Activation, cleanup and deactivation do nothing.
 */
using Rentetor.Tools.FSM;
using Rentetor.Tools.Inputs;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.Narration
{
    internal class TransmissionController : StateController
    {
        [SerializeField] private InputActionValueRef _narrationPass;
        
        protected override void Activate()
        {
        }

        protected override void CleanUp()
        {
        }

        protected override void Deactivate()
        {
        }

        protected override void UpdateController()
        {
            if (_narrationPass.SafeIsTriggerred())
            {
                TryRequestNextState();
            }
        }
    }
}
