/*
 * When the transition runs, calls CallUpdate on every reroll in the configured list so their
 * registered listeners are notified, then finishes at once.
 */
using System.Collections;
using Rentetor.Tools.FSM;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.Rerolls
{
    public class UpdateRerollsTransition : TransitionView
    {
        [SerializeField] 
        private RerollList _rerolls;

        protected override IEnumerator GetRun()
        {
            foreach (Reroll reroll in _rerolls.GetValue)
                reroll.CallUpdate();
            yield break;
        }
    }
}
