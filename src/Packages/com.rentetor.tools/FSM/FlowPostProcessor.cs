using System.Collections;

namespace Rentetor.Tools.FSM
{
    /// <summary>A step the tactic map's flow runs after an event (a mission end, a turn end...); it may hand back a routine to run before the flow goes on.</summary>
    public abstract class FlowPostProcessor : RentetorScriptableObject
    {
        /// <summary>True when there is a routine to run, given in <paramref name="postProcess"/>.</summary>
        protected abstract bool PostProcess(out IEnumerator postProcess);

        /// <summary>Runs the step: true when it hands back a routine to run, given in <paramref name="postProcess"/>.</summary>
        public bool GetPostProcess(out IEnumerator postProcess) => PostProcess(out postProcess);
    }
}
