// Stand-in for DOTween (not the real package): the shortcut tweens the project uses.
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>
    /// Start values are read on the first tick; unlike DOTween, DOLocalMove here offers no snapping
    /// option.
    /// </summary>
    public static class ShortcutExtensions
    {
        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 from = default;
            return DOTween.Add(new Tweener(target, duration, () => from = target.localPosition,
                t => target.localPosition = t >= 1f ? endValue : Vector3.Lerp(from, endValue, t)));
        }

        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
        {
            float from = 0f;
            return DOTween.Add(new Tweener(target, duration, () => from = target.alpha,
                t => target.alpha = t >= 1f ? endValue : Mathf.Lerp(from, endValue, t)));
        }
    }
}
