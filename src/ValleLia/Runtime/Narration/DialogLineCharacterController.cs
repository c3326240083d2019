/*
 * SetupLine fills the text and hides all its letters, then PlayLine reveals them over time, while
 * Fade and Clear handle the panel around each line.
 */
using System.Collections;
using Rentetor.Tools.GUI;
using TMPro;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.Narration
{
    /// <summary>Shows a dialog line with its speaker ("speaker: line"), its letters appearing in turn, in a panel faded in and out.</summary>
    internal class DialogLineCharacterController : DialogCharacterController
    {
        [SerializeField] private TMP_Text _text;
        [SerializeField] private CanvasFade _fade;
        /// <summary>
        /// This is the number of letters revealed per second of scaled time, since Time.deltaTime
        /// follows the time scale.
        /// </summary>
        [SerializeField] private float _charactersPerSecond = 40f;

        protected internal override IEnumerator SetupLine(DialogEntry dialogLine)
        {
            _text.text = $"{dialogLine.interlocutorId}: {dialogLine.localized.GetLocalizedString()}";
            // PlayLine reveals from zero upward, so SetupLine must run before it.
            _text.maxVisibleCharacters = 0;
            yield break;
        }

        protected internal override IEnumerator Fade(bool fadeIn) => _fade.FadeRoutine(fadeIn);

        protected internal override IEnumerator PlayLine(DialogEntry dialogLine)
        {
            int length = _text.text.Length;
            // Each frame shows floor(elapsed × rate) letters until the whole text is visible. At
            // 40 per second, 100 letters take about 2.5 seconds.
            for (float time = 0f; _text.maxVisibleCharacters < length; time += Time.deltaTime)
            {
                _text.maxVisibleCharacters = Mathf.FloorToInt(time * _charactersPerSecond);
                yield return null;
            }
        }

        protected internal override void Clear() => _text.text = null;
    }
}
