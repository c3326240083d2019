/*
 * A credits state controller whose activate, deactivate and clean-up hooks all do nothing.
 */
using Rentetor.Tools.FSM;

namespace Rentetor.ValleLia.PlayerRun.Credits
{
    public class CreditsController : StateController
    {
        protected override void Activate()
        {
        }

        protected override void Deactivate()
        {
        }

        protected override void CleanUp()
        {
        }
    }
}
