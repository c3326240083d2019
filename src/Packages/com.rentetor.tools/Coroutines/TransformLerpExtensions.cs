/*
 * Coroutine that moves a transform from where it is when the routine first runs to a target, in
 * world or local space, stepped by scaled or unscaled frame time and eased by an optional curve.
 */
using System.Collections;
using UnityEngine;

namespace Rentetor.Helpers.Coroutines
{
    /// <summary>Moves transforms over time.</summary>
    public static class TransformLerpExtensions
    {
        /// <summary>Moves the transform to <paramref name="target"/> in <paramref name="duration"/> seconds, eased by the curve (linear without one).</summary>
        public static IEnumerator LerpPosition(this Transform transform, float duration, Vector3 target, AnimationCurve curve = null,
            bool local = false, bool unscaledTime = false)
        {
            // The start is read when the enumerator first runs, not when it is created, so a move
            // begun later starts from wherever the transform then is.
            Vector3 start = local ? transform.localPosition : transform.position;
            // A duration of 0 or less skips the loop and sets the target at once.
            for (float elapsed = 0f; elapsed < duration; elapsed += unscaledTime ? Time.unscaledDeltaTime : Time.deltaTime)
            {
                // For example, a duration of 2 and an elapsed time of 0.5 give t = 0.25, which is
                // then passed through the curve when there is one.
                float t = elapsed / duration;
                SetPosition(transform, Vector3.Lerp(start, target, curve != null ? curve.Evaluate(t) : t), local);
                yield return null;
            }
            // The loop ends with t below 1, so this last set lands exactly on the target.
            SetPosition(transform, target, local);
        }

        private static void SetPosition(Transform transform, Vector3 position, bool local)
        {
            if (local) transform.localPosition = position;
            else transform.position = position;
        }
    }
}
