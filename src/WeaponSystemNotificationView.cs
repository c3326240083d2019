/*
 * Flags a weapon system when the notifications report something to buy for it. The flag is
 * recomputed on SetUp and on every _macro update, and written only when it changes.
 */
using System;
using Rentetor.ValleLia.Weapons;
using Rentetor.ValleLia.Weapons.UI;
using Rentetor.Tools.ValueTarget;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.UI
{
    public class WeaponSystemNotificationView : WeaponSystemUiElement
    {
        [SerializeField]
        private MacroData _macro;
        [SerializeField]
        private ComputeBuyNotifications _notifications;
        
        [SerializeField]
        private BoolTarget _target;

        private Action _onUpdateCallback;
        private Action OnUpdateCallback => _onUpdateCallback ??= OnUpdate;

        protected override void AdditionnalRegister(bool register) {
            _macro.RegisterUpdateCallback(OnUpdateCallback, register);
        }

        protected override void SetUp(WeaponSystem system) {
            OnUpdate();
        }

        private void OnUpdate() {
            // Reads Current rather than the SetUp argument, so macro updates and SetUp share one
            // path.
            bool notify = _notifications.SystemNotification(Current);
            
            _target.SafeSetValueIfChange(notify);
        }
    }
}
