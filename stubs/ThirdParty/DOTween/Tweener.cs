// Stand-in for DOTween (not the real package): a tween of one value of a target, from the value it has when the tween starts.
using System;
using UnityEngine;

namespace DG.Tweening
{
    public class Tweener : Tween
    {
        private readonly UnityEngine.Object m_Target;
        private readonly Action m_Startup;
        private readonly Action<float> m_Set;

        /// <param name="set">Sets the value at eased progress 0..1 (1 is the end value, exactly).</param>
        internal Tweener(UnityEngine.Object target, float duration, Action startup, Action<float> set)
        {
            m_Target = target;
            m_Duration = duration;
            m_Startup = startup;
            m_Set = set;
        }

        internal override bool TargetAlive => m_Target != null;
        internal override void Startup() => m_Startup();

        internal override void Apply()
        {
            float t = m_Duration <= 0f ? 1f : m_Position / m_Duration;
            // Always eases OutQuad, since this stub has no SetEase to choose another curve as
            // DOTween does.
            m_Set(1f - (1f - t) * (1f - t));
        }
    }
}
