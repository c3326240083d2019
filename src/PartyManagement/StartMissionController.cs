/*
 * State controller whose activation, deactivation and cleanup hooks are all empty, so its state
 * runs no code of its own.
 */
using Rentetor.ValleLia.Characters;
using Rentetor.Tools.FSM;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun
{
    public class StartMissionController : StateController
    {
        [SerializeField]
        private FullRunData _fullRunData = null;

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
