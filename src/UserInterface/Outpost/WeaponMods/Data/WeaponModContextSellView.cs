/*
 * Enables a sell control when the weapon mod context holds a mod. On click, it writes the current
 * context into the to-sell reference for other code to act on.
 */
using System;
using Rentetor.ValleLia.PlayerRun.UI;
using Rentetor.Tools.GUI;
using Rentetor.Tools.References;
using Rentetor.Tools.ValueTarget;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.Outpost
{
    internal class WeaponModContextSellView : WeaponModContextUiElement
    {
        [SerializeField] private WeaponModContextReference _toSell;
        [SerializeField] private BoolTarget _target;
        [SerializeField] private LButton _button;

        /// <summary>
        /// The delegate is created once and cached, so Listen receives the same instance when
        /// registering and when unregistering.
        /// </summary>
        private Action OnClickAction => _onClickAction ?? (_onClickAction = OnClick);
        private Action _onClickAction;
        
        protected override void AdditionnalRegister(bool toggle)
        {
            base.AdditionnalRegister(toggle);
            _button.Listen(OnClickAction, toggle);
        }

        protected override void SetUp(WeaponModContext instance)
        {
            var condition = instance != null && instance.Mod != null;
            _target.SafeSetValue(condition);
        }
        
        private void OnClick()
        {
            _toSell.SetObject(Current);
        }
    }
}
