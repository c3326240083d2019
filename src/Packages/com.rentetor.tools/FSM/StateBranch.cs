using System;
using System.Collections.Generic;

namespace Rentetor.Tools.FSM
{
    /// <summary>One way out of a state: taken when all its conditions hold (a state takes the first such branch).</summary>
    [Serializable]
    public class StateBranch
    {
        public List<FsmCondition> conditions = new List<FsmCondition>();
        public StateController state;
        public List<TransitionView> transitions = new List<TransitionView>();

        internal bool IsValid() => FsmCondition.All(conditions);
    }
}
