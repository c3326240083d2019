using System;
using System.Collections.Generic;

namespace Rentetor.Tools.FSM
{
    /// <summary>One way out of a state: taken when all its conditions hold and none of its false conditions does.</summary>
    [Serializable]
    public class StateBranch
    {
        public List<FsmCondition> conditions = new List<FsmCondition>();
        public List<FsmCondition> falseConditions = new List<FsmCondition>();
        public StateController state;
        public List<TransitionView> transitions = new List<TransitionView>();

        internal bool IsValid()
        {
            if (conditions != null)
            {
                foreach (FsmCondition condition in conditions)
                {
                    if (condition != null && !condition.IsValid()) return false;
                }
            }
            if (falseConditions != null)
            {
                foreach (FsmCondition condition in falseConditions)
                {
                    if (condition != null && condition.IsValid()) return false;
                }
            }
            return true;
        }
    }
}
