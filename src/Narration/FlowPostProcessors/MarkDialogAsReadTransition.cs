/*
 * A transition that marks the shared dialog as read and finishes at once, since its coroutine
 * yields nothing.
 */
using System.Collections;
using Rentetor.Tools.FSM;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.Narration
{
    internal class MarkDialogAsReadTransition : TransitionView
    {
        [SerializeField] private DialogContext _context;

        protected override IEnumerator GetRun()
        {
            _context.MarkDialogAsRead();
            yield break;
        }
    }
}
