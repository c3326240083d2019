/*
 * Keeps a promote button activator in step with the promoted character. It can be activated only
 * when a character is set and the macro data says that character can be promoted. It refreshes
 * both when the character reference changes and when the macro data raises its update callback.
 */
using Rentetor.ValleLia.Characters;
using System;
using UnityEngine;
using Rentetor.Tools.FSM;

namespace Rentetor.ValleLia.PlayerRun
{
    internal class BarracksPromoteCharacterActivator : LButtonStateActivator
    {
        [SerializeField] private CharacterReference _promotedCharacter;
        [SerializeField] private MacroData _macro;
        private Action _onChangeCallback;
        private Action OnChangeCallback => _onChangeCallback ??= () => OnChange();

        protected override void Init()
        {
            base.Init();

            AwakeRegister(true);
        }

        protected override void Clear()
        {
            AwakeRegister(false);

            base.Clear();
        }

        protected override bool AdditionalCheckForCanBeActivated()
        {
            CharacterSheet promotedCharacter = _promotedCharacter.SafeGetObject();

            return base.AdditionalCheckForCanBeActivated() && promotedCharacter.IsNotNull() && _macro.CanBePromoted(promotedCharacter.UniqueId);
        }

        /// <summary>
        /// The same cached delegate is added to or removed from both sources, so a call with false
        /// undoes exactly what a call with true added.
        /// </summary>
        private void AwakeRegister(bool toggle)
        {
            _macro.RegisterUpdateCallback(OnChangeCallback, toggle);
            _promotedCharacter.Listen(this, OnChangeCallback, toggle);
        }

        private void OnChange()
        {
            RefreshActivator();
        }
    }
}
