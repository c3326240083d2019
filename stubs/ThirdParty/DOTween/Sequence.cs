// Stand-in for DOTween (not the real package): a sequence plays the tweens put in it, each from its insert position.
using System.Collections.Generic;

namespace DG.Tweening
{
    public sealed class Sequence : Tween
    {
        private readonly List<(float at, Tween tween)> m_Children = new List<(float, Tween)>();

        /// <summary>Plays <paramref name="t"/> from <paramref name="atPosition"/> seconds into the sequence; the sequence then controls it.</summary>
        public Sequence Insert(float atPosition, Tween t)
        {
            if (t == null) return this;
            DOTween.Remove(t);
            m_Children.Add((atPosition, t));
            if (atPosition + t.m_Duration > m_Duration) m_Duration = atPosition + t.m_Duration;
            return this;
        }

        internal override void Startup() { }

        internal override void Apply()
        {
            foreach ((float at, Tween tween) in m_Children)
                if (m_Position >= at && tween.TargetAlive) tween.Goto(m_Position - at);
        }
    }
}
