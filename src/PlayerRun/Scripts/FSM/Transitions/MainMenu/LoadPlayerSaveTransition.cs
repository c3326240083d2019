/*
 * Transition that runs the player save's Load coroutine as its whole run, with no other steps.
 */
using Rentetor.Tools.FSM;
using System.Collections;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun
{
    internal class LoadPlayerSaveTransition : TransitionView
    {
        #region Fields
        [SerializeField]
        private PlayerSave _save = default;
        #endregion

        #region Main
        protected override IEnumerator GetRun() => _save.Load();
        #endregion
    }
}
