// Stand-in for Unity's Resources (not the engine): there are no Resources folders, so nothing is loaded and nothing is left to unload.
namespace UnityEngine
{
    public static class Resources
    {
        public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation();
    }
}
