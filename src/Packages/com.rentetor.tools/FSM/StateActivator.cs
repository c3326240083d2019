using System.Collections.Generic;
using UnityEngine;

namespace Rentetor.Tools.FSM
{
    /// <summary>
    /// Moves its flow to a target state (through transitions) when asked, if its conditions hold; with auto activation
    /// it does so by itself as soon as it can. It lives under a state (or the flow's root) and works while active.
    /// </summary>
    public class StateActivator : MonoBehaviour
    {
        [SerializeField] private StateController _target;
        [SerializeField] private List<TransitionView> _transitions = new List<TransitionView>();
        [SerializeField] private List<FsmCondition> _conditions = new List<FsmCondition>();
        [SerializeField] private bool _autoActivation;

        private TransitionsController _runner;

        private TransitionsController Runner => _runner != null ? _runner : _runner = GetComponentInParent<TransitionsController>(true);

        public bool AutoActivation
        {
            get => _autoActivation;
            set => _autoActivation = value;
        }

        public bool CanActivate => enabled && gameObject.activeInHierarchy && Runner != null && !Runner.IsTransitionRunning
                                   && FsmCondition.All(_conditions) && AdditionalCheckForCanBeActivated();

        public void RequestNextState()
        {
            if (CanActivate) Runner.Request(_target, _transitions);
        }

        #region Hooks

        protected virtual bool AdditionalCheckForCanBeActivated() => true;

        /// <summary>True when the activator should request its state by itself now.</summary>
        protected virtual bool TryAutomaticActivation() => false;

        protected virtual void Init()
        {
        }

        protected virtual void Clear()
        {
        }

        protected virtual void AdditionalRegister(bool toggle)
        {
        }

        /// <summary>Re-evaluates the activator (its button follows <see cref="CanActivate"/>).</summary>
        protected void RefreshActivator() => OnRefresh(CanActivate);

        private protected virtual void OnRefresh(bool canActivate)
        {
        }

        private protected virtual void RegisterActivator(bool toggle) => AdditionalRegister(toggle);

        #endregion

        #region MonoBehaviour

        private void Awake() => Init();

        private void OnDestroy() => Clear();

        private void OnEnable()
        {
            RegisterActivator(true);
            RefreshActivator();
        }

        private void OnDisable() => RegisterActivator(false);

        private void Update()
        {
            if (_autoActivation || TryAutomaticActivation()) RequestNextState();
            RefreshActivator();
        }

        #endregion
    }
}
