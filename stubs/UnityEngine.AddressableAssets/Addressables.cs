// Stand-in for Addressables (not the real package): loads complete at once; each load gives a blank placeholder named after its key.
using System;
using UnityEngine.ResourceManagement.AsyncOperations;

namespace UnityEngine.AddressableAssets
{
    public static class Addressables
    {
        /// <summary>A placeholder sprite or ScriptableObject; for another type, an error and no result.</summary>
        public static AsyncOperationHandle<TObject> LoadAssetAsync<TObject>(object key)
        {
            Type type = typeof(TObject);
            Object placeholder = type == typeof(Sprite) ? Sprite.Create(new Texture2D(4, 4), new Rect(0, 0, 4, 4), new Vector2(0.5f, 0.5f))
                : typeof(ScriptableObject).IsAssignableFrom(type) && !type.IsAbstract ? ScriptableObject.CreateInstance(type) : null;
            if (placeholder == null)
            {
                Debug.LogError($"Addressables: no {type.Name} at key '{key}'.");
                return default;
            }
            placeholder.name = Evaluate(key)?.ToString();
            return new AsyncOperationHandle<TObject>((TObject)(object)placeholder);
        }

        /// <summary>An empty GameObject named after the key, under <paramref name="parent"/>.</summary>
        public static AsyncOperationHandle<GameObject> InstantiateAsync(object key, Transform parent = null, bool instantiateInWorldSpace = false, bool trackHandle = true)
        {
            var instance = new GameObject(Evaluate(key)?.ToString() ?? "Placeholder");
            if (parent != null) instance.transform.SetParent(parent, instantiateInWorldSpace);
            return new AsyncOperationHandle<GameObject>(instance);
        }

        /// <summary>Destroys the loaded placeholder.</summary>
        public static void Release<TObject>(AsyncOperationHandle<TObject> handle)
        {
            if (handle.Result is Object asset && asset != null) Object.Destroy(asset);
        }

        public static void ReleaseInstance(AsyncOperationHandle<GameObject> handle) => Release(handle);

        private static object Evaluate(object key) => key is AssetReference reference ? reference.RuntimeKey : key;
    }
}
