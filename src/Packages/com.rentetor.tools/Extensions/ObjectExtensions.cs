namespace Rentetor
{
    /// <summary>Null checks that also see a destroyed UnityEngine.Object as null.</summary>
    public static class ObjectExtensions
    {
        public static bool IsNull<T>(this T obj) => obj is UnityEngine.Object unityObject ? unityObject == null : obj == null;

        public static bool IsNotNull<T>(this T obj) where T : class => !obj.IsNull();

        /// <summary>The object, or a real null when it is null or destroyed (for ?. chains).</summary>
        public static T Safe<T>(this T obj) where T : class => obj.IsNull() ? null : obj;

        /// <summary>The object's name, for logs ("null" when there is none).</summary>
        public static string GetName(this UnityEngine.Object obj) => obj != null ? obj.name : "null";
    }
}
