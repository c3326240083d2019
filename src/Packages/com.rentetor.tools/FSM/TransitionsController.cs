using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Rentetor.Tools.FSM
{
    /// <summary>
    /// Runs a flow: its states are GameObjects under this one, only the current one active. A change of state runs
    /// as a coroutine: the current state is deactivated, its transitions run in order, then it is cleaned up and
    /// hidden and the next state is shown, registered, prepared and activated.
    /// </summary>
    public class TransitionsController : MonoBehaviour
    {
        [SerializeField] private StateController _initialState;
        [SerializeField] private FsmPause _pause;

        public StateController Current { get; private set; }

        /// <summary>The state left to enter the current one.</summary>
        public StateController Previous { get; private set; }

        public bool IsTransitionRunning { get; private set; }

        /// <summary>The state the change under way leads to (the current one once it has ended).</summary>
        public StateController Next { get; private set; }

        private void Start()
        {
            Request(_initialState, null);
        }

        private void Update()
        {
            if (!IsTransitionRunning && Current != null && !Paused)
            {
                Current.UpdateState();
            }
        }

        private bool Paused => _pause != null && _pause.Paused;

        /// <summary>Moves the flow to <paramref name="target"/> through <paramref name="transitions"/>; refused while a change runs.</summary>
        public bool Request(StateController target, IList<TransitionView> transitions)
        {
            if (IsTransitionRunning || target == null || Paused) return false;
            IsTransitionRunning = true;
            Next = target;
            StartCoroutine(RunTransition(target, new List<TransitionView>(transitions ?? new TransitionView[0])));
            return true;
        }

        /// <summary>Called when a change of state starts (true) and when it ends (false).</summary>
        protected virtual void OnTransitionRunning(bool transitionRunning)
        {
        }

        private IEnumerator RunTransition(StateController target, List<TransitionView> transitions)
        {
            StateController previous = Current;
            if (previous != null) previous.ExitState();
            OnTransitionRunning(true);
            foreach (TransitionView transition in transitions)
            {
                if (transition != null) yield return transition.Run();
            }
            if (previous != null)
            {
                previous.EndState();
                previous.gameObject.SetActive(false);
            }
            Previous = previous;
            Current = target;
            target.gameObject.SetActive(true);
            target.EnterState();
            IsTransitionRunning = false;
            OnTransitionRunning(false);
        }
    }
}
