using Rentetor.Tools.FSM;
using UnityEngine;

namespace PlayerRun.Host
{
    /// <summary>
    /// A scene's plain screen state: it shows its GameObject while current and holds its buttons' activators.
    /// With <c>_passThrough</c> it decides at once on its branches (a decision node of the flow).
    /// </summary>
    public class ScreenState : StateController
    {
        [SerializeField] private bool _passThrough;

        protected override void Activate() { }

        protected override void Deactivate() { }

        protected override void CleanUp() { }

        protected override void UpdateController()
        {
            base.UpdateController();
            if (_passThrough) TryRequestNextState();
        }
    }
}
