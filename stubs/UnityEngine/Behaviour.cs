// Stand-in for Unity's Behaviour (not the engine): a component that can be enabled; enabling runs OnEnable/OnDisable.
namespace UnityEngine
{
    public class Behaviour : Component
    {
        internal bool m_Enabled = true;
        internal bool m_Awakened, m_Running, m_Started;

        public bool enabled
        {
            get => m_Enabled;
            set
            {
                if (m_Enabled == value) return;
                m_Enabled = value;
                if ((object)m_GameObject != null) PlayerLoopStandIn.Refresh(this);
            }
        }

        public bool isActiveAndEnabled => m_Running;
    }
}
