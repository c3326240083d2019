/*
 * Ends a run by clearing the full-run data, then waits until every save has been written before
 * the transition completes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Serialization;

using Rentetor.Tools.FSM;

namespace Rentetor.ValleLia.PlayerRun {
    public class ResetSaveEndRunTransition : TransitionView {
        [SerializeField]
        private PlayerSave _save = default;

        protected override IEnumerator GetRun() {
            _save.ClearFullRunData();
            yield return _save.SaveAll();
        }
    }
}
