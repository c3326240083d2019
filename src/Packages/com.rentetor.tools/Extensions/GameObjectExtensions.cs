using UnityEngine;

namespace Rentetor
{
    public static class GameObjectExtensions
    {
        public static void SafeSetActive(this GameObject gameObject, bool active)
        {
            if (gameObject != null && gameObject.activeSelf != active) gameObject.SetActive(active);
        }

        public static void SafeSetGameobjectActive(this Component component, bool active)
        {
            if (component != null) component.gameObject.SafeSetActive(active);
        }
    }
}
