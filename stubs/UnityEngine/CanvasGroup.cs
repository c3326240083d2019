// Stand-in for Unity's CanvasGroup (not the engine): plain alpha/interactable/blocksRaycasts values read by the UI stand-ins.
namespace UnityEngine
{
    public sealed class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
        public bool interactable { get; set; } = true;
        public bool blocksRaycasts { get; set; } = true;
        public bool ignoreParentGroups { get; set; }
    }
}
