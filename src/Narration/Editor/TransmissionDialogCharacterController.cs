/*
 * Drives one character panel of a transmission dialog: SetUp shows a character, SetupLine loads a
 * line's localized text while keeping it hidden, Fade shows the panel, and PlayLine reveals the
 * text letter by letter while playing a typing sound and animating radio waves. Clear hides the
 * text again. The visible character count is shared state that SetupLine, PlayLine and Clear all
 * reset to zero.
 */
using System.Collections;
using DG.Tweening;
using Rentetor.ValleLia.Characters;
using Rentetor.ValleLia.Characters.UI;
using Rentetor.Tools;
using Rentetor.Tools.Audio;
using Rentetor.Tools.GUI;
using Rentetor.Tools.Localization;
using Rentetor.Tools.ValueTarget;
using TMPro;
using UnityEngine;
using UnityEngine.Localization;
using UnityEngine.UI;
using Image = UnityEngine.UI.Image;

namespace Rentetor.ValleLia.PlayerRun.Narration
{

    internal class TransmissionDialogCharacterController : DialogCharacterController
    {
        internal CharacterSheet Character { get; private set; }

        [SerializeField] private CharacterSheetUI _ui;

        [SerializeField] Image _portrait;

        [SerializeField] TextMeshProUGUI _nameText;
        [SerializeField] LocalizeStringValueTarget _nameTarget;

        [SerializeField] LocalizeStringValueTarget _dialogTarget;
        [SerializeField] TextMeshProUGUI _dialogText;
        [SerializeField] Values.FloatValueRef _radioFadeDuration = new Values.FloatValueRef(1);
        [SerializeField] Values.FloatValueRef _radioFadeTargetHeight = new Values.FloatValueRef(5);
        [SerializeField] RadioWavesAnimation _radioWaves;
        [SerializeField] Values.FloatValueRef _charSpeed = new Values.FloatValueRef(5);
        [SerializeField] private CanvasFade _fade;

        [Header("Audio")]
        [SerializeField] private AudioPlayer _audioPlayer;
        [SerializeField] private AudioEvent _typingAudio;


        internal void SetUp(CharacterSheet sheet)
        {
            Character = sheet;
            if (_ui.IsNotNull()) _ui.SetInstance(sheet);
            // The UI instance is updated even for a null sheet, but the portrait and names are
            // not, so they keep the previous character's values.
            if (sheet.IsNull()) return;

            _portrait.SafeSetSprite(sheet.Sprite);
            _nameText.SafeSetText(sheet.DisplayName);
            _nameTarget.SafeSetValue(sheet.LocalizedDisplayName);
        }

        protected internal override IEnumerator SetupLine(DialogEntry dialogLine)
        {
            // Text stays hidden until PlayLine reveals it.
            _dialogText.maxVisibleCharacters = 0;
            _dialogTarget.SafeSetValue(dialogLine.localized);
            using (PoolableWrapper<string> wText = PoolableWrapper<string>.Pool())
            {
                yield return dialogLine.localized.GetLocalizedStringAsync(wText);
                var localText = wText.value;
                // When a localize target is set it owns the text, so the fetched string is written
                // directly only when there is no target.
                if (_dialogTarget.IsNotNull()) yield break;
                _dialogText.text = localText;
            }
        }

        protected internal override IEnumerator Fade(bool fadeIn)
        {
            if (_fade == null) yield break;
            yield return _fade.FadeRoutine(fadeIn);
        }

        protected internal override IEnumerator PlayLine(DialogEntry dialogLine)
        {
            _radioWaves.Safe()?.ToggleTick(true);
            _dialogText.maxVisibleCharacters = 0;
            TMP_TextInfo textInfo = _dialogText.GetTextInfo(_dialogText.text);
            int charCount = textInfo.characterCount;
            float charSpeed = _charSpeed;
            int visibleCount = 0;
            float timer = 0;
            while (visibleCount < charCount)
            {
                yield return null;
                timer += Time.deltaTime;
                // The count grows with time, not frames: at 5 characters per second, 0.5 s in
                // gives floor(2.5) = 2 characters. A line with no characters skips the loop.
                visibleCount = (Mathf.FloorToInt(charSpeed * timer));
                _dialogText.maxVisibleCharacters = visibleCount;
                // The typing sound is requested on every frame while characters remain hidden.
                _audioPlayer.SafePlay(_typingAudio);
            }
            // Lifts the limit so all text shows regardless of the last computed count.
            _dialogText.maxVisibleCharacters = 99999;
            if (_radioWaves.IsNull()) yield break;
            // After the line, the waves settle to the target height and stop ticking.
            yield return _radioWaves.SetHeight(_radioFadeDuration, _radioFadeTargetHeight);
            _radioWaves.ToggleTick(false);
        }

        protected internal override void Clear()
        {
            _dialogText.maxVisibleCharacters = 0;
            if (_dialogTarget.IsNotNull()) return;
            _dialogText.text = null;
        }
    }
}
