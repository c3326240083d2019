// Stand-in for Unity's RectTransform (not the engine): a Transform with plain anchor and size values.

namespace UnityEngine
{
    public sealed class RectTransform : Transform
    {
        public Vector2 anchorMax { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 sizeDelta { get; set; } = new Vector2(100, 100);

        public Vector2 anchoredPosition
        {
            get => localPosition;
            set => localPosition = new Vector3(value.x, value.y, localPosition.z);
        }

        /// <summary>The rect's corners in world space (bottom left, top left, top right, bottom right): its size around its position.</summary>
        public void GetWorldCorners(Vector3[] corners)
        {
            // sizeDelta is taken as the whole size, and rotation and scale are ignored, unlike
            // Unity.
            Vector3 p = position;
            float halfWidth = sizeDelta.x / 2f, halfHeight = sizeDelta.y / 2f;
            corners[0] = new Vector3(p.x - halfWidth, p.y - halfHeight, p.z);
            corners[1] = new Vector3(p.x - halfWidth, p.y + halfHeight, p.z);
            corners[2] = new Vector3(p.x + halfWidth, p.y + halfHeight, p.z);
            corners[3] = new Vector3(p.x + halfWidth, p.y - halfHeight, p.z);
        }
    }
}
