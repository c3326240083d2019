using System.Collections;
using System.Collections.Generic;
using Rentetor.Tools;
using UnityEngine;

namespace Rentetor
{
    /// <summary>Helpers on transforms: children made from prefabs or cleared, a rect's corners, moves and scales over time.</summary>
    public static class TransformExtensions
    {
        /// <summary>A copy of <paramref name="prefab"/> under <paramref name="parent"/> (kept linked to its prefab in the editor).</summary>
        public static T InstantiateAsPrefab<T>(this Component context, T prefab, Transform parent) where T : Object => Object.Instantiate(prefab, parent);

        /// <summary>Destroys every child.</summary>
        public static void ClearChildren(this Transform transform)
        {
            foreach (Transform child in transform) Object.Destroy(child.gameObject);
        }

        public static void SafeSetLastSibling(this Component component)
        {
            if (component != null) component.transform.SetAsLastSibling();
        }

        /// <summary>The components of type <typeparamref name="T"/> under <paramref name="component"/>, in a pooled list.</summary>
        public static PoolableList<T> PoolComponentsInChildren<T>(this Component component, bool includeInactive, out List<T> components)
        {
            PoolableList<T> pool = PoolableList<T>.Pool(out components);
            component.GetComponentsInChildren(includeInactive, components);
            return pool;
        }

        /// <summary>The rect in world space: from its bottom left corner to its top right corner.</summary>
        public static Rect GetWorldRect(this RectTransform rect)
        {
            Vector3[] corners = new Vector3[4];
            rect.GetWorldCorners(corners);
            return new Rect(corners[0].x, corners[0].y, corners[2].x - corners[0].x, corners[2].y - corners[0].y);
        }

        /// <summary>The rect's corners on screen (bottom left, top left, top right, bottom right): an overlay's world is the screen.</summary>
        public static void GetScreenCorners(this RectTransform rect, Vector3[] corners, Object camera)
        {
            Rect world = rect.GetWorldRect();
            float right = world.x + world.width, top = world.y + world.height;
            corners[0] = new Vector3(world.x, world.y, 0f);
            corners[1] = new Vector3(world.x, top, 0f);
            corners[2] = new Vector3(right, top, 0f);
            corners[3] = new Vector3(right, world.y, 0f);
        }

        /// <summary>Moves the rect's anchored position to <paramref name="target"/> over <paramref name="duration"/> seconds.</summary>
        public static IEnumerator LerpAnchoredPosition(this RectTransform rect, float duration, Vector2 target)
        {
            Vector2 start = rect.anchoredPosition;
            for (float time = 0f; time < duration; time += Time.deltaTime)
            {
                float t = time / duration;
                rect.anchoredPosition = new Vector2(Mathf.Lerp(start.x, target.x, t), Mathf.Lerp(start.y, target.y, t));
                yield return null;
            }
            rect.anchoredPosition = target;
        }

        /// <summary>The children's components of type <typeparamref name="T"/>.</summary>
        public static List<T> GetChildren<T>(this Transform transform) where T : Component
        {
            var children = new List<T>();
            foreach (Transform child in transform)
                if (child.gameObject.GetComponent<T>() is T component) children.Add(component);
            return children;
        }

        /// <summary>Sizes the rect to <paramref name="target"/> over <paramref name="duration"/> seconds.</summary>
        public static IEnumerator LerpSizeDelta(this RectTransform rect, float duration, Vector2 target)
        {
            Vector2 start = rect.sizeDelta;
            for (float time = 0f; time < duration; time += Time.deltaTime)
            {
                float t = time / duration;
                rect.sizeDelta = new Vector2(Mathf.Lerp(start.x, target.x, t), Mathf.Lerp(start.y, target.y, t));
                yield return null;
            }
            rect.sizeDelta = target;
        }

        /// <summary>Scales the transform to <paramref name="target"/> over <paramref name="duration"/> seconds.</summary>
        public static IEnumerator LerpScale(this Transform transform, float duration, Vector3 target)
        {
            Vector3 start = transform.localScale;
            for (float time = 0f; time < duration; time += Time.deltaTime)
            {
                transform.localScale = Vector3.Lerp(start, target, time / duration);
                yield return null;
            }
            transform.localScale = target;
        }
    }
}
