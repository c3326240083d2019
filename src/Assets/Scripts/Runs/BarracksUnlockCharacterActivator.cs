/*
 * Gates an unlock button on the referenced character. It can be activated only when a character is
 * set and the macro data says that character can be unlocked, and it refreshes whenever the
 * reference changes or the macro data raises its update callback.
 */
using Rentetor.ValleLia.Characters;
using System;
using UnityEngine;
using Rentetor.Tools.FSM;

namespace Rentetor.ValleLia.PlayerRun
{
    internal class BarracksUnlockCharacterActivator : LButtonStateActivator
    {
        [SerializeField] private CharacterReference _unlockedCharacter;
        [SerializeField] private MacroData _macro;
        private Action _onChangeCallback;
        private Action OnChangeCallback => _onChangeCallback ??= () => OnChange();

        /// <summary>
        /// Registration happens in Init after the base setup and is undone in Clear before the base
        /// teardown, so the two calls mirror each other.
        /// </summary>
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
            CharacterSheet unlockedCharacter = _unlockedCharacter.SafeGetObject();

            return base.AdditionalCheckForCanBeActivated() && unlockedCharacter.IsNotNull() && _macro.CanBeUnlockedCharacter(unlockedCharacter.UniqueId);
        }

        private void AwakeRegister(bool toggle)
        {
            _macro.RegisterUpdateCallback(OnChangeCallback, toggle);
            _unlockedCharacter.Listen(this, OnChangeCallback, toggle);
        }

        private void OnChange()
        {
            RefreshActivator();
        }
    }
}
