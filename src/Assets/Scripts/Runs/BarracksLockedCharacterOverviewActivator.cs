/*
 * Requests a state change whenever the selected character is locked. It requests once more when
 * the selection moves from a locked character to an unlocked one.
 */
using Rentetor.ValleLia.Characters;
using System;
using UnityEngine;
using Rentetor.Tools.FSM;

namespace Rentetor.ValleLia.PlayerRun
{
    internal class BarracksLockedCharacterOverviewActivator : StateActivator
    {
        [SerializeField] private CharacterReference _selected;
        [SerializeField] private MacroData _macro;
        private Action _onUpdate;
        private Action OnUpdate => _onUpdate ??= OnSelected;
        /// <summary>
        /// Records whether the last selection was locked. It starts false, so the first unlocked
        /// selection requests nothing.
        /// </summary>
        private bool PreviousLocked { get; set; }

        protected override void AdditionalRegister(bool toggle)
        {
            base.AdditionalRegister(toggle);

            _selected.Listen(this, OnUpdate, toggle);
        }
        private void OnSelected()
        {
            CharacterSheet selected = _selected.SafeGetObject();
            bool locked = _macro.GetIsUnlockedCharacter(selected.Safe()?.UniqueId) == false;

            if (locked)
            {
                RequestNextState();
            }
            else if (PreviousLocked)
            {
                RequestNextState();
            }

            PreviousLocked = locked;
        }
    }
}
