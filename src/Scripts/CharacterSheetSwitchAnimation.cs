/*
 * Animates a swap between two character sheet panels whenever the character reference changes. The
 * "last" panel shows the previous character and slides from its origin to _offset while fading
 * out. The "next" panel shows the new character, starting at _offset and sliding back to its
 * origin while fading in. StartSwitch stops any running switch, records the new sheet as _last and
 * runs SwitchRoutine through CoroutineHelper. When the sequence finishes, the last panel is
 * hidden.
 */
using System;
using System.Collections;
using DG.Tweening;
using Rentetor.Helpers.Coroutines;
using Rentetor.ValleLia.Characters;
using Rentetor.ValleLia.Characters.UI;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun
{
    internal class CharacterSheetSwitchAnimation : MonoBehaviour
    {
        [SerializeField] private CharacterReference     _reference      = default;
        [Space]
        [SerializeField] private CharacterSheetUI       _lastUI         = default;
        [SerializeField] private Transform              _lastTransform  = default;
        [SerializeField] private CanvasGroup            _lastCanvasGroup= default;
        [Space]
        [SerializeField] private CharacterSheetUI       _nextUI         = default;
        [SerializeField] private Transform              _nextTransform  = default;
        [SerializeField] private CanvasGroup            _nextCanvasGroup= default;
        [Space]
        [SerializeField] private Vector3                _offset         = default;
        [SerializeField] private Values.FloatValueRef   _duration       = default;
        [SerializeField] private Values.FloatValueRef   _delay          = default;

        private Action _onCharacterChangeCallback;
        private CharacterSheet _last;
        /// <summary>
        /// Handle of the running switch, stopped before a new one starts and when disabled.
        /// </summary>
        private WaitForRentetorCoroutine _routine;

        private Action OnCharacterChangeCallback => _onCharacterChangeCallback ??= () => OnCharacterChange();

        private void OnEnable()
        {
            // Cleared so the first switch after enabling has no previous character and only
            // animates the incoming panel.
            _last = null;
            Register(true);
            StartSwitch();
        }

        private void OnDisable()
        {
            Register(false);
            _last = null;
            _routine.SafeStopIfRunning();
            _routine = null;
        }

        private void Register(bool toggle)
        {
            _reference.Listen(this, OnCharacterChangeCallback, toggle);
        }

        private void OnCharacterChange()
        {
            StartSwitch();
        }

        private void StartSwitch()
        {
            // An interrupted switch is stopped mid-animation. The new routine resets positions and
            // alphas to fixed start values, so no half-finished state carries over.
            _routine.SafeStopIfRunning();

            CharacterSheet oldSheet = _last;
            CharacterSheet newSheet = _reference.SafeGetObject();
            _last = newSheet;
            _routine = CoroutineHelper.StartCoroutine(SwitchRoutine(oldSheet, newSheet));
        }

        private IEnumerator SwitchRoutine(CharacterSheet last, CharacterSheet next)
        {
            Sequence sequence = DOTween.Sequence();
            float duration = _duration.SafeGetOrDefault();
            float delay = 0;

            if (_lastUI)
            {
                _lastUI.SetInstance(last);
                _lastUI.SafeSetGameobjectActive(true);
            }

            if (_nextUI)
            {
                _nextUI.SetInstance(next);
                _nextUI.SafeSetGameobjectActive(true);
            }

            if(last != null)
            {
                if (_lastTransform)
                {
                    _lastTransform.localPosition = Vector3.zero;
                    sequence.Insert(0, _lastTransform.DOLocalMove(_offset, duration));
                }

                if (_lastCanvasGroup)
                {
                    _lastCanvasGroup.alpha = 1;
                    sequence.Insert(0, _lastCanvasGroup.DOFade(0, duration));
                }

                // The incoming tweens are delayed only when there was an outgoing character. For
                // example, a delay of 0.2 and a duration of 0.5 run the fade-out from 0 to 0.5 s
                // and the fade-in from 0.2 to 0.7 s.
                delay += _delay.SafeGetOrDefault();
            }

            if(next != null)
            {
                if(_nextTransform)
                {
                    _nextTransform.localPosition = _offset;
                    sequence.Insert(delay, _nextTransform.DOLocalMove(Vector3.zero, duration));
                }

                if(_nextCanvasGroup)
                {
                    _nextCanvasGroup.alpha = 0;
                    sequence.Insert(delay, _nextCanvasGroup.DOFade(1, duration));
                }
            }

            // Waits for the whole sequence to finish, then kills it, completing any tween still
            // pending.
            yield return sequence.Play().WaitForCompletion(true);
            sequence.Kill(true);

            if(_lastUI)
                _lastUI.SafeSetGameobjectActive(false);
        }
    }
}
