// Stand-in for Addressables (not the real package): loads complete at once; each load gives a blank placeholder named after its key, or the blank prefab the host registered under it.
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
            if (type == typeof(GameObject) && Evaluate(key) is string prefabKey && Prefabs.TryGetValue(prefabKey, out GameObject registered))
                return new AsyncOperationHandle<TObject>((TObject)(object)registered);
            if (Evaluate(key) is string assetKey && Assets.TryGetValue(assetKey, out ScriptableObject asset) && asset is TObject)
                return new AsyncOperationHandle<TObject>((TObject)(object)asset);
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

        /// <summary>
        /// The blank prefabs the host registers by key, with the game's components their art sits on (a room and its
        /// bounds...), as the project's addressable prefabs hold them.
        /// </summary>
        public static readonly System.Collections.Generic.Dictionary<string, GameObject> Prefabs = new System.Collections.Generic.Dictionary<string, GameObject>();

        /// <summary>The assets the host registers by key (an animation table with the animations its sounds are found by).</summary>
        public static readonly System.Collections.Generic.Dictionary<string, ScriptableObject> Assets = new System.Collections.Generic.Dictionary<string, ScriptableObject>();

        /// <summary>A clone of the prefab registered under the key, else an empty GameObject named after it, under <paramref name="parent"/>.</summary>
        public static AsyncOperationHandle<GameObject> InstantiateAsync(object key, Transform parent = null, bool instantiateInWorldSpace = false, bool trackHandle = true)
        {
            string name = Evaluate(key)?.ToString();
            GameObject instance;
            if (name != null && Prefabs.TryGetValue(name, out GameObject prefab))
            {
                instance = Object.Instantiate(prefab, parent);
                instance.name = name;
                instance.SetActive(true);
            }
            else
            {
                instance = new GameObject(name ?? "Placeholder");
                if (parent != null) instance.transform.SetParent(parent, instantiateInWorldSpace);
            }
            return new AsyncOperationHandle<GameObject>(instance);
        }

        /// <summary>Destroys the loaded placeholder (a registered prefab or asset stays).</summary>
        public static void Release<TObject>(AsyncOperationHandle<TObject> handle)
        {
            if (handle.Result is Object asset && asset != null && !(asset is GameObject go && Prefabs.ContainsValue(go))
                && !(asset is ScriptableObject so && Assets.ContainsValue(so))) Object.Destroy(asset);
        }

        public static void ReleaseInstance(AsyncOperationHandle<GameObject> handle) => Release(handle);

        private static object Evaluate(object key) => key is AssetReference reference ? reference.RuntimeKey : key;
    }
}
