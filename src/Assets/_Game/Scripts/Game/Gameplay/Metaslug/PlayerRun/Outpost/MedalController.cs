/*
 * Advances the state machine whenever the selected unit changes. AdditionalRegister subscribes or
 * unsubscribes OnSelectedUnitChanged on the selected-unit reference, and that handler asks for the
 * next state; Activate, CleanUp and Deactivate do nothing.
 */
using System;
using Rentetor.ValleLia.Characters;
using Rentetor.Tools.FSM;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.Outpost
{
    internal class MedalController : StateController
    {
        [SerializeField]
        private CharacterReference _selectedUnit;

        private Action _onSelectedUnitChangedAction;

        /// <summary>
        /// The delegate is created once and reused, so subscribing and unsubscribing pass the same
        /// instance.
        /// </summary>
        private Action OnSelectedUnitChangedAction => _onSelectedUnitChangedAction ?? (_onSelectedUnitChangedAction = OnSelectedUnitChanged);

        protected override void AdditionalRegister(bool toggle)
        {
            _selectedUnit.Listen(this, OnSelectedUnitChangedAction, toggle);

            base.AdditionalRegister(toggle);
        }

        protected override void Activate()
        {
        }

        protected override void CleanUp()
        {
        }

        protected override void Deactivate()
        {
        }

        private void OnSelectedUnitChanged()
        {
            TryRequestNextState();
        }
    }
}
