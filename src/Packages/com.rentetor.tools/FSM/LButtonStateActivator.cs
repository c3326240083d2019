using System;
using Rentetor.Tools.GUI;
using UnityEngine;

namespace Rentetor.Tools.FSM
{
    /// <summary>A state activator driven by a button: a click requests the state; the button is interactable only while it can.</summary>
    public class LButtonStateActivator : StateActivator
    {
        [SerializeField] private LButton _button;

        private Action _onClickAction;

        private Action OnClickAction => _onClickAction ??= RequestNextState;

        private protected override void RegisterActivator(bool toggle)
        {
            base.RegisterActivator(toggle);
            if (_button == null) return;
            _button.Listen(OnClickAction, toggle);
            // Once disabled, the activator no longer drives its button.
            if (!toggle) _button.interactable = true;
        }

        private protected override void OnRefresh(bool canActivate)
        {
            if (_button != null) _button.interactable = canActivate;
        }
    }
}
