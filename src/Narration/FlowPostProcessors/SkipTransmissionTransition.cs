/*
 * A transition that tells the transmission dialog context to skip its dialog and then ends at once
 * without waiting.
 */
using System.Collections;
using Rentetor.Tools.FSM;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.Narration
{
    public class SkipTransmissionTransition : TransitionView
    {
        [SerializeField] private TransmissionDialogContext _context;

        protected override IEnumerator GetRun()
        {
            _context.SkipDialog();
            yield break;
        }
    }
}
