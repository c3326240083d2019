/*
 * Requests the next state when the selected starting kit is one that the current character can
 * unlock. Every change to the kit reference runs a chain of checks, and the first check that fails
 * returns without a request.
 */
using Rentetor.ValleLia.Characters;
using Rentetor.ValleLia.Characters.UI;
using System;
using UnityEngine;
using Rentetor.Tools.FSM;

namespace Rentetor.ValleLia.PlayerRun
{
    internal class BarracksBuyPackageActivator : StateActivator
    {
        [SerializeField] private MacroData _macro;
        [SerializeField] private CharacterReference _character;
        [SerializeField] private StartingKitReference _startingKit;
        private Action _onKitChangeCallback;
        private Action OnKitChangeCallback => _onKitChangeCallback ??= () => OnKitChange();

        protected override void AdditionalRegister(bool toggle)
        {
            base.AdditionalRegister(toggle);

            _startingKit.Listen(this, OnKitChangeCallback, toggle);
        }

        private void OnKitChange()
        {
            CharacterSheet character = _character.SafeGetObject();
            StartingKit startingKit = _startingKit.SafeGetObject();

            // The unlock check works on the kit's index within the character, which comes from the
            // macro data, so a kit with no index never triggers the state.
            if (character.IsNull() || startingKit is null || _macro.TryGetStartingKitIndex(character, startingKit, out int index) == false || _macro.CanStartingKitBeUnlocked(character.UniqueId, index) == false)
                return;

            RequestNextState();
        }
    }
}
