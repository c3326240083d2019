using UnityEngine;

namespace Rentetor.Tools.FSM
{
    /// <summary>Valid when the flow came into its current state by leaving the given state (how a state was reached: by a new game, a continue...).</summary>
    [CreateAssetMenu(fileName = "FsmExitStateCondition", menuName = "Rentetor/FSM/FsmExitStateCondition")]
    public class FsmExitStateCondition : FsmCondition
    {
        [SerializeField] private StateController _exitState;

        public override bool IsValid()
        {
            TransitionsController flow = _exitState != null ? _exitState.GetComponentInParent<TransitionsController>(true) : null;
            return flow != null && flow.Previous == _exitState;
        }
    }
}
