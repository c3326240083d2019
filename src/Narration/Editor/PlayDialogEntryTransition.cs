/*
 * Plays one dialog entry on one character panel: the line text is prepared first, then the panel
 * fades in, then the text is typed out, each step waiting for the previous one.
 */
using System.Collections;
using Rentetor.ValleLia.Characters;
using Rentetor.Tools;
using Rentetor.Tools.FSM;
using Rentetor.Tools.GUI;
using Rentetor.Tools.IMGUI;
using Rentetor.Tools.Localization;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Values;

namespace Rentetor.ValleLia.PlayerRun.Narration
{
    internal class PlayDialogEntryTransition : TransitionView
    {
        [SerializeField] TransmissionDialogCharacterController _controller;
        [SerializeField] DialogEntry _entry;


        protected override IEnumerator GetRun()
        {
            yield return _controller.SetupLine(_entry);
            yield return _controller.Fade(fadeIn: true);
            yield return _controller.PlayLine(_entry);
        }
    }
}
