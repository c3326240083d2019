using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace Rentetor.Tools.FSM
{
    /// <summary>
    /// A state of a flow: a GameObject under its <see cref="TransitionsController"/>, active only while current.
    /// The runner registers, prepares and activates it when entering, updates it each frame, and deactivates,
    /// unregisters and cleans it up when leaving. It leaves through the first of its branches whose conditions hold.
    /// </summary>
    public abstract class StateController : MonoBehaviour
    {
        [SerializeField] private List<StateBranch> _nextStates = new List<StateBranch>();

        private TransitionsController _runner;
        private Action _requestNextStateAction;
        private UnityAction _requestNextStateUAction;

        protected Action RequestNextStateAction => _requestNextStateAction ??= () => TryRequestNextState();

        protected UnityAction RequestNextStateUAction => _requestNextStateUAction ??= () => TryRequestNextState();

        private TransitionsController Runner => _runner != null ? _runner : _runner = GetComponentInParent<TransitionsController>(true);

        #region Hooks

        protected virtual void Prepare()
        {
        }

        protected abstract void Activate();

        protected abstract void Deactivate();

        protected abstract void CleanUp();

        protected virtual void UpdateController()
        {
        }

        protected virtual void AdditionalRegister(bool toggle)
        {
        }

        #endregion

        #region Next state

        /// <summary>True when this state is current, no transition runs and one of its branches holds.</summary>
        protected bool CanRequestNextState() => IsCurrentAndIdle() && TryGetNextBranch(out _);

        /// <summary>Asks the runner for the first branch whose conditions hold; false when none does or it is refused.</summary>
        protected bool TryRequestNextState()
        {
            if (!IsCurrentAndIdle() || !TryGetNextBranch(out StateBranch branch)) return false;
            return Runner.Request(branch.state, branch.transitions);
        }

        private bool IsCurrentAndIdle() => Runner != null && Runner.Current == this && !Runner.IsTransitionRunning;

        private bool TryGetNextBranch(out StateBranch next)
        {
            foreach (StateBranch branch in _nextStates)
            {
                if (branch != null && branch.state != null && branch.IsValid())
                {
                    next = branch;
                    return true;
                }
            }
            next = null;
            return false;
        }

        #endregion

        #region Runner entry points

        internal void EnterState()
        {
            AdditionalRegister(true);
            Prepare();
            Activate();
        }

        internal void ExitState()
        {
            Deactivate();
            AdditionalRegister(false);
        }

        internal void EndState() => CleanUp();

        internal void UpdateState() => UpdateController();

        #endregion
    }
}
