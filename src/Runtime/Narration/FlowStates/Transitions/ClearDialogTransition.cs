/*
 * A transition that clears the dialog character controller. When fade out is set, it then waits
 * for the controller's fade to finish.
 */
using System.Collections;
using Rentetor.Tools.FSM;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.Narration
{
    internal class ClearDialogTransition : TransitionView
    {
        [SerializeField] private DialogCharacterController _controller;
        [SerializeField] private bool _fadeOut;

        protected override IEnumerator GetRun()
        {
            _controller?.Clear();

            if (_fadeOut)
            {
                yield return _controller?.Fade(false);
            }
        }
    }
}
