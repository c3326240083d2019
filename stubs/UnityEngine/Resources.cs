// Stand-in for Unity's Resources (not the engine): there are no Resources folders, so loads find nothing.
namespace UnityEngine
{
    public static class Resources
    {
        public static T Load<T>(string path) where T : Object => null;
        public static Object Load(string path) => null;

        public static AsyncOperation UnloadUnusedAssets()
        {
            var op = new AsyncOperation();
            op.Complete();
            return op;
        }
    }
}
