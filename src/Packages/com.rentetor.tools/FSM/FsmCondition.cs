namespace Rentetor.Tools.FSM
{
    /// <summary>A condition asset of the flow: picks a state's branch, or allows an activator.</summary>
    public abstract class FsmCondition : RentetorScriptableObject
    {
        public abstract bool IsValid();
    }
}
