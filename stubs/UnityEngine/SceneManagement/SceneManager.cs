// Stand-in for Unity's SceneManager (not the engine): the player runs one scene, which holds every object.
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>
        /// Always a scene named Main in this stub, unlike Unity, which gives the scene actually
        /// active.
        /// </summary>
        public static Scene GetActiveScene() => new Scene("Main");
    }
}
