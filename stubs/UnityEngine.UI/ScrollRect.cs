// Stand-in for Unity UI's ScrollRect (not the real package): keeps its scroll position (0 = bottom, 1 = top); nothing scrolls on screen.
namespace UnityEngine.UI
{
    public class ScrollRect : MonoBehaviour
    {
        [SerializeField] private float m_VerticalNormalizedPosition = 1f;

        public float verticalNormalizedPosition
        {
            get => m_VerticalNormalizedPosition;
            set => m_VerticalNormalizedPosition = value;
        }
    }
}
