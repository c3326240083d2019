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
    }
}
