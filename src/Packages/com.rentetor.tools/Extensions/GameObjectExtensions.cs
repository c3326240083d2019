/*
 * Setters for GameObjects, transforms and UI components that first check their target against
 * null, a destroyed Unity object included, so callers can pass missing references; ResetLocal is
 * the one that has no such check and needs a live transform.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Rentetor
{
    public static class GameObjectExtensions
    {
        public static void SafeSetActive(this GameObject gameObject, bool active)
        {
            // SetActive is skipped when the object is already in the requested state.
            if (gameObject != null && gameObject.activeSelf != active) gameObject.SetActive(active);
        }

        public static void SafeSetParent(this Transform transform, Transform parent)
        {
            // A null parent leaves the transform where it is rather than unparenting it; false
            // keeps the local values, so the world pose follows the new parent.
            if (transform != null && parent != null) transform.SetParent(parent, false);
        }

        /// <summary>Puts the transform at its parent's origin, unscaled.</summary>
        public static void ResetLocal(this Transform transform)
        {
            transform.localPosition = Vector3.zero;
            transform.localRotation = Quaternion.identity;
            transform.localScale = Vector3.one;
        }

        public static void SafeSetAnchorMax(this RectTransform transform, Vector2 anchorMax)
        {
            if (transform != null) transform.anchorMax = anchorMax;
        }

        public static void SafeSetGameobjectActive(this Component component, bool active)
        {
            // Goes through SafeSetActive, so an object already in that state is not set again.
            if (component != null) component.gameObject.SafeSetActive(active);
        }

        public static void SafeSetEnabled(this Behaviour behaviour, bool enabled)
        {
            if (behaviour != null) behaviour.enabled = enabled;
        }

        public static void SafeSetAlpha(this Graphic graphic, float alpha)
        {
            if (graphic == null) return;
            // Color is a struct, so a copy is edited and then assigned back, with only its alpha
            // changed.
            Color color = graphic.color;
            color.a = alpha;
            graphic.color = color;
        }

        public static void SafeSetAlpha(this CanvasGroup group, float alpha)
        {
            if (group != null) group.alpha = alpha;
        }

        public static void SafeSetSprite(this Image image, Sprite sprite)
        {
            if (image != null) image.sprite = sprite;
        }
    }
}
