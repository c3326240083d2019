/*
 * Supplies the controller's PhaseTransition coroutine as the routine this transition view runs;
 * nothing else happens here.
 */
using System.Collections;
using Rentetor.ValleLia.Bosses.JupiterKing;
using Rentetor.Tools.FSM;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun
{
    /// <summary>
    /// Plays next phase animation.
    /// </summary>
    public class JupiterKingNextPhaseTransition : TransitionView
    {
        [SerializeField] private JupiterKingController _controller;

        protected override IEnumerator GetRun()
        {
            return _controller.PhaseTransition();
        }
    }
}
