using UnityEngine;

namespace Rentetor.Tools.FSM
{
    /// <summary>Valid while the flow runs a change from one given state to another (an empty one: any state).</summary>
    [CreateAssetMenu(fileName = "FsmCurrentTransitionCondition", menuName = "Rentetor/FSM/FsmCurrentTransitionCondition")]
    public class FsmCurrentTransitionCondition : FsmCondition
    {
        [SerializeField] private StateController _from;
        [SerializeField] private StateController _to;

        public override bool IsValid()
        {
            StateController state = _from != null ? _from : _to;
            TransitionsController flow = state != null ? state.GetComponentInParent<TransitionsController>(true) : null;
            return flow != null && flow.IsTransitionRunning && (_from == null || flow.Current == _from) && (_to == null || flow.Next == _to);
        }
    }
}
