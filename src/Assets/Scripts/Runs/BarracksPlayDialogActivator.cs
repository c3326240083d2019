/*
 * Starts a dialog state when a valid conditional story arc dialog is placed in the reference. The
 * pick is stored in the dialog context, the next state is requested, and the reference is then
 * cleared.
 */
using Rentetor.ValleLia.PlayerRun.Narration;
using Rentetor.Tools.FSM;
using System;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun
{
    internal class BarracksPlayDialogActivator : StateActivator
    {
        [SerializeField] private StoryArcDialogReference _reference;
        [SerializeField] private StoryArcDialogContext _context;

        private Action _onChangeCallback;
        private Action OnChangeCallback => _onChangeCallback ??= () => OnChange();

        protected override void AdditionalRegister(bool toggle)
        {
            base.AdditionalRegister(toggle);

            _reference.Listen(this, OnChangeCallback, toggle);
        }

        private void OnChange()
        {
            ConditionalStoryArcDialog pick = _reference.SafeGetObject();
            if (pick.IsNull() || pick.IsValid is false)
                return;

            // The context is set before the state request, so it already holds the pick at the
            // moment the request is made.
            _context.Safe()?.Set(pick);
            RequestNextState();
            _reference.SafeSetObject(null);
        }
    }
}
