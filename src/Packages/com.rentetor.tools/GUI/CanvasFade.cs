using System.Collections;
using Rentetor.Helpers.Coroutines;
using UnityEngine;

namespace Rentetor.Tools.GUI
{
    /// <summary>Shows and hides a panel through its CanvasGroup: at once, or faded over a duration.</summary>
    public class CanvasFade : MonoBehaviour
    {
        [SerializeField] private CanvasGroup _group;
        [SerializeField] private float _duration = 0.2f;

        private CanvasGroup Group => _group != null ? _group : _group = GetComponent<CanvasGroup>();

        private Coroutine _fading;

        /// <summary>Fades in or out over its duration (at once while it is inactive), in place of a fade under way.</summary>
        public void Fade(bool visible)
        {
            if (_fading != null) StopCoroutine(_fading);
            _fading = isActiveAndEnabled ? StartCoroutine(FadeRoutine(visible)) : null;
            if (_fading == null) FadeImmediate(visible);
        }

        public void FadeImmediate(bool visible)
        {
            if (Group != null)
            {
                Group.alpha = visible ? 1f : 0f;
                Group.interactable = visible;
                Group.blocksRaycasts = visible;
            }
            gameObject.SetActive(visible);
        }

        /// <summary>Fades from the current alpha to shown or hidden, ending as <see cref="FadeImmediate"/>.</summary>
        public IEnumerator FadeRoutine(bool visible)
        {
            if (visible) gameObject.SetActive(true);
            if (Group != null)
            {
                float from = Group.alpha;
                float to = visible ? 1f : 0f;
                for (float time = 0f; time < _duration; time += Time.deltaTime)
                {
                    Group.alpha = Mathf.Lerp(from, to, time / _duration);
                    yield return null;
                }
            }
            FadeImmediate(visible);
        }

        /// <summary>Fades in, stays shown for <paramref name="wait"/> seconds, then fades out.</summary>
        public IEnumerator FadeInAndOut(float wait)
        {
            yield return FadeRoutine(true);
            yield return new RentetorWaitForSeconds(wait);
            yield return FadeRoutine(false);
        }
    }
}
