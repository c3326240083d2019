/*
 * Drives a bool target that flags a barracks tab when the current character has something to buy.
 * _notifications returns an overall flag plus prestige, ability and package flags, and
 * _notificationType selects which one is used. The flag is recomputed on SetUp and on every _macro
 * update, and written only when it changes.
 */
using Rentetor.ValleLia.Characters;
using Rentetor.ValleLia.Characters.UI;
using UnityEngine;
using Rentetor.Tools.ValueTarget;
using System;
using Rentetor.ValleLia.Weapons;
using Rentetor.Tools;
using Values;

namespace Rentetor.ValleLia.PlayerRun.UI
{
    internal class CharacterBarrackTabNotification : CharacterSheetUiElement
    {
        /// <summary>
        /// Values start at 1, so an unset field (0) matches no case and falls through to the
        /// overall result, the same as All.
        /// </summary>
        private enum ENotification
        {
            All = 1,
            Prestige = 2,
            Ability = 3,
            Package = 4,
            None = 5
        }
        
        [SerializeField]
        private MacroData _macro;
        [SerializeField]
        private ComputeBuyNotifications _notifications;
        
        [SerializeField]
        private ENotification _notificationType;

        [SerializeField]
        private BoolTarget _target;

        private Action _onUpdateCallback;
        /// <summary>
        /// The delegate is built once and reused for both subscribing and unsubscribing.
        /// </summary>
        private Action OnUpdateCallback => _onUpdateCallback ??= OnUpdate;
        
        protected override void AdditionnalRegister(bool register)
        {
            _macro.RegisterUpdateCallback(OnUpdateCallback, register);
        }

        protected override void SetUp(CharacterSheet instance) {
            // The argument is ignored; HasNotification reads Current.
            OnUpdate();
        }

        private void OnUpdate()
        {
            bool notify = HasNotification();
            
            _target.SafeSetValueIfChange(notify);
        }

        private bool HasNotification() {
            // With no character selected there is nothing to notify.
            if(Current.IsNull()) {
                return false;
            }

            // All flags are computed on every call, even when only one of them is returned.
            bool result = _notifications.UnitsNotifications(Current, out bool LevelNofitication, out bool ability, out bool package);
            switch(_notificationType) {
                case ENotification.All:
                    return result;
                case ENotification.Prestige:
                    return LevelNofitication;
                case ENotification.Ability:
                    return ability;
                case ENotification.Package:
                    return package;
                case ENotification.None:
                    return false;
            }

            // Reached for any value outside the enum, such as 0.
            return result;
        }
    }
}
