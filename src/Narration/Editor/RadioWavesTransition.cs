/*
 * Moves the radio wave bars to a set height over a set duration, then either restarts their random
 * ticking or leaves it stopped, as _enable says.
 */
using System.Collections;
using Rentetor.ValleLia.Characters;
using Rentetor.Tools;
using Rentetor.Tools.FSM;
using Rentetor.Tools.GUI;
using UnityEngine;
using UnityEngine.UI;
using Values;

namespace Rentetor.ValleLia.PlayerRun.Narration
{
    internal class RadioWavesTransition : TransitionView
    {
        [SerializeField] private bool _enable;
        [SerializeField] FloatValueRef _radioFadeDuration = new FloatValueRef(1);
        [SerializeField] FloatValueRef _radioFadeTargetHeight = new FloatValueRef(5);
        [SerializeField] RadioWavesAnimation _radioWaves;

        protected override IEnumerator GetRun()
        {
            yield return _radioWaves.SetHeight(_radioFadeDuration, _radioFadeTargetHeight);
            _radioWaves.ToggleTick(_enable);
        }
    }
}
