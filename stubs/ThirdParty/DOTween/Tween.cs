// Stand-in for DOTween (not the real package): a tween runs over frames with DOTween's default ease (OutQuad) and ends exactly at its end value.
namespace DG.Tweening
{
    public abstract class Tween
    {
        internal float m_Duration;
        internal float m_Position;
        internal bool m_Started;
        internal bool m_Complete;

        /// <summary>Not killed yet.</summary>
        internal bool active = true;

        /// <summary>Moves the tween to <paramref name="time"/> (its start values are read the first time).</summary>
        internal void Goto(float time)
        {
            if (!m_Started)
            {
                m_Started = true;
                Startup();
            }
            m_Position = time < 0f ? 0f : time > m_Duration ? m_Duration : time;
            m_Complete = m_Position >= m_Duration;
            Apply();
        }

        internal virtual bool TargetAlive => true;
        internal abstract void Startup();
        internal abstract void Apply();
    }
}
