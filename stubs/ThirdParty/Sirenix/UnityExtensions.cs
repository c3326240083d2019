// Stand-in for Odin's Sirenix.Utilities (not the real package): the Unity-object helpers the project calls.
namespace Sirenix.Utilities
{
    public static class UnityExtensions
    {
        /// <summary>True when the object is null or a destroyed Unity object.</summary>
        public static bool SafeIsUnityNull(this UnityEngine.Object obj) => obj == null;
    }
}
