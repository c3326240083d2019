using System.Collections;

namespace Rentetor.ValleLia.TacticMap
{
    /// <summary>A step the tactic map runs after an action (an attack, a path, a special action); it may hand back a routine to run before the flow goes on.</summary>
    public abstract class ContextPostProcessor<TContext> : RentetorScriptableObject
    {
        /// <summary>True when there is a routine to run, given in <paramref name="postProcess"/>.</summary>
        protected abstract bool PostProcess(TContext context, out IEnumerator postProcess);

        /// <summary>Runs the step for <paramref name="context"/>: true when it hands back a routine to run.</summary>
        public bool GetPostProcess(TContext context, out IEnumerator postProcess) => PostProcess(context, out postProcess);
    }
}
