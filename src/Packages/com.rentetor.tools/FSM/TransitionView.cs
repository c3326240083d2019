using System.Collections;
using UnityEngine;

namespace Rentetor.Tools.FSM
{
    /// <summary>A step run as a coroutine between two states (loading, saving, a fade...).</summary>
    public abstract class TransitionView : MonoBehaviour
    {
        protected abstract IEnumerator GetRun();

        /// <summary>Called once the run has ended.</summary>
        protected virtual void AfterTransition()
        {
        }

        public IEnumerator Run()
        {
            IEnumerator run = GetRun();
            if (run != null) yield return run;
            AfterTransition();
        }
    }
}
