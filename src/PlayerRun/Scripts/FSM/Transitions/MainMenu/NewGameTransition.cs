/*
 * Starts a new game: it loads the save, clears all run data, then resets the HasRunCondition
 * override so the condition follows the now empty save again.
 */
using Rentetor.Tools.FSM;
using System.Collections;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun
{
    internal class NewGameTransition : TransitionView
    {
        #region Fields
        [SerializeField]
        private PlayerSave _save = default;
        [SerializeField]
        private HasRunCondition _hasRunCondition = default;
        #endregion

        #region Main
        protected override IEnumerator GetRun()
        {
            yield return _save.Load();
            _save.ClearFullRunData();
            _hasRunCondition.overrideForNewRun = false;
        }
        #endregion
    }
}
