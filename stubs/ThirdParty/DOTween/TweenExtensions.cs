// Stand-in for DOTween (not the real package): play, kill and wait for a tween.
using UnityEngine;

namespace DG.Tweening
{
    public static class TweenExtensions
    {
        private sealed class WaitForCompletionInstruction : CustomYieldInstruction
        {
            private readonly Tween m_Tween;
            public WaitForCompletionInstruction(Tween tween) => m_Tween = tween;
            public override bool keepWaiting => m_Tween.active && !m_Tween.m_Complete;
        }

        /// <summary>Tweens play from their creation (DOTween's autoplay), so this gives the tween back.</summary>
        public static T Play<T>(this T t) where T : Tween => t;

        /// <summary>Kills the tween; with <paramref name="complete"/> it first goes to its end.</summary>
        public static void Kill(this Tween t, bool complete = false)
        {
            if (t != null) DOTween.Kill(t, complete);
        }

        /// <summary>Waits while the tween is alive and not complete.</summary>
        public static CustomYieldInstruction WaitForCompletion(this Tween t, bool returnCustomYieldInstruction)
            => new WaitForCompletionInstruction(t);
    }
}
