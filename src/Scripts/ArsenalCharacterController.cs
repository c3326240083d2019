/*
 * Publishes an ArsenalCharacterEntry wrapping the character sheet held by _character into the
 * _recipient reference. It refreshes that entry each time the character changes while the state is
 * prepared. A single entry object is reused across changes, so listeners of _recipient see it
 * cleared to null and then set again.
 */
using System;
using Rentetor.ValleLia.Characters;
using Rentetor.ValleLia.PlayerRun.Arsenal;
using Rentetor.Tools.FSM;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun
{
    internal class ArsenalCharacterController : StateController
    {
        [SerializeField] private CharacterReference              _character = default;
        [SerializeField] private ArsenalCharacterEntryReference  _recipient = default;

        private Action _onCharacterChangeCallback;
        /// <summary>
        /// Created on the first change and afterwards only has its sheet swapped, so every publish
        /// hands out this same instance.
        /// </summary>
        private ArsenalCharacterEntry _entry;

        private Action OnCharacterChangeCallback => _onCharacterChangeCallback ??= () => OnCharacterChange();

        protected override void Prepare()
        {
            base.Prepare();
            Register(true);
            // Publishes the current character right away instead of waiting for the first change
            // notification.
            OnCharacterChange();
        }

        protected override void Activate() { }

        protected override void CleanUp()
        {
            // Clears the published entry on cleanup so nothing downstream keeps using it after the
            // state ends.
            _recipient.SafeSetObject((ArsenalCharacterEntry)null);
        }

        protected override void Deactivate()
        {
            Register(false);
        }

        private void Register(bool toggle)
        {
            AdditionalRegister(toggle);
            _character.Listen(this, OnCharacterChangeCallback, toggle);
        }

        private void OnCharacterChange()
        {
            // Setting null first means the later set is a change away from null, rather than a set
            // of the same reused entry object.
            _recipient.SafeSetObject((ArsenalCharacterEntry)null);

            CharacterSheet character = _character.SafeGetObject();
            ArsenalCharacterEntry entry = GetArsenalCharacterEntry(character);

            _recipient.SafeSetObject(entry);
        }

        private ArsenalCharacterEntry GetArsenalCharacterEntry(CharacterSheet sheet)
        {
            if (_entry == null)
                return _entry = new ArsenalCharacterEntry(sheet);

            _entry.sheet = sheet;
            return _entry;
        }
    }
}
