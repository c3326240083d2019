using System.Collections.Generic;

namespace Rentetor.Tools.FSM
{
    /// <summary>A condition asset of the flow: picks a state's branch, or allows an activator.</summary>
    public abstract class FsmCondition : RentetorScriptableObject
    {
        public abstract bool IsValid();

        /// <summary>True when every (set) condition of the list holds.</summary>
        internal static bool All(List<FsmCondition> conditions)
        {
            if (conditions == null) return true;
            foreach (FsmCondition condition in conditions)
            {
                if (condition != null && !condition.IsValid()) return false;
            }
            return true;
        }
    }
}
