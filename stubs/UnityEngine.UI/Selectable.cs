// Stand-in for Unity UI's Selectable (not the real package): a UI element the user can interact with when interactable.
namespace UnityEngine.UI
{
    public class Selectable : MonoBehaviour
    {
        [SerializeField] private bool m_Interactable = true;

        public bool interactable
        {
            get => m_Interactable;
            set => m_Interactable = value;
        }

        /// <summary>Interactable, and no enabled CanvasGroup on it or above it blocks interaction (up to one that ignores its parents), as in Unity.</summary>
        public bool IsInteractable()
        {
            if (!m_Interactable) return false;
            for (Transform t = transform; t != null; t = t.parent)
            {
                bool ignoreParents = false;
                foreach (CanvasGroup group in t.GetComponents<CanvasGroup>())
                {
                    if (!group.enabled) continue;
                    if (!group.interactable) return false;
                    ignoreParents |= group.ignoreParentGroups;
                }
                if (ignoreParents) return true;
            }
            return true;
        }
    }
}
