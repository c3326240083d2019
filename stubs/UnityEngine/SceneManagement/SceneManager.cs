// Stand-in for Unity's SceneManager (not the engine): one scene holds every object; scene loads complete at once and load nothing.
namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public static class SceneManager
    {
        static Scene s_active = new Scene("Main");

        public static Scene GetActiveScene() => s_active;

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            if (mode == LoadSceneMode.Single) s_active = new Scene(sceneName);
            return Done();
        }

        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single) => LoadSceneAsync(sceneName, mode);

        static AsyncOperation Done()
        {
            var op = new AsyncOperation();
            op.Complete();
            return op;
        }

        internal static void ResetStandIn() => s_active = new Scene("Main");
    }
}
