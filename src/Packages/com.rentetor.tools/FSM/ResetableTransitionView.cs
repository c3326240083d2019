namespace Rentetor.Tools.FSM
{
    /// <summary>A transition that shows a state it moves away from (a level-up flash...), put back to its start before it runs again.</summary>
    public abstract class ResetableTransitionView : TransitionView
    {
        /// <summary>
        /// Called before the transition runs again; leaves it as at its start.
        /// </summary>
        public abstract void ResetTransition();
    }
}
