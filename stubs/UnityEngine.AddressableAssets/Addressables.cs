// Stand-in for Addressables (not the real package): loads complete at once; a key the host registered gives its asset, any other key a blank placeholder.
using System;
using System.Collections.Generic;
using UnityEngine.ResourceManagement.AsyncOperations;

namespace UnityEngine.AddressableAssets
{
    public static class Addressables
    {
        private sealed class Loaded
        {
            public Object asset;
            public int references;
        }

        private static readonly Dictionary<object, Object> s_Registered = new Dictionary<object, Object>();
        private static readonly Dictionary<(object, Type), Loaded> s_Placeholders = new Dictionary<(object, Type), Loaded>();

        /// <summary>Stand-in: the asset loaded for <paramref name="key"/> (an address or an AssetReference's GUID); null removes it.</summary>
        public static void Register(object key, Object asset)
        {
            if (asset == null) s_Registered.Remove(key);
            else s_Registered[key] = asset;
        }

        public static AsyncOperationHandle<TObject> LoadAssetAsync<TObject>(object key)
        {
            key = Evaluate(key);
            if (key != null && s_Registered.TryGetValue(key, out Object registered) && registered != null && registered is TObject asset)
                return new AsyncOperationHandle<TObject>(key, asset, AsyncOperationStatus.Succeeded);
            if (key == null || !s_Placeholders.TryGetValue((key, typeof(TObject)), out Loaded loaded) || loaded.asset == null)
            {
                Object placeholder = key == null ? null : CreatePlaceholder(typeof(TObject), key.ToString());
                if (placeholder == null)
                {
                    Debug.LogError($"Addressables: no {typeof(TObject).Name} at key '{key}'.");
                    return new AsyncOperationHandle<TObject>(key, default, AsyncOperationStatus.Failed);
                }
                s_Placeholders[(key, typeof(TObject))] = loaded = new Loaded { asset = placeholder };
            }
            loaded.references++;
            return new AsyncOperationHandle<TObject>(key, (TObject)(object)loaded.asset, AsyncOperationStatus.Succeeded);
        }

        /// <summary>Instantiates the registered prefab under <paramref name="parent"/>, or an empty GameObject named after the key.</summary>
        public static AsyncOperationHandle<GameObject> InstantiateAsync(object key, Transform parent = null, bool instantiateInWorldSpace = false, bool trackHandle = true)
        {
            key = Evaluate(key);
            GameObject instance;
            if (key != null && s_Registered.TryGetValue(key, out Object registered) && registered != null && registered is GameObject prefab)
            {
                instance = Object.Instantiate(prefab, parent, instantiateInWorldSpace);
            }
            else
            {
                instance = new GameObject(key?.ToString() ?? "Placeholder");
                if (parent != null) instance.transform.SetParent(parent, instantiateInWorldSpace);
            }
            return new AsyncOperationHandle<GameObject>(key, instance, AsyncOperationStatus.Succeeded);
        }

        /// <summary>Releases a load: a placeholder no load holds any more is destroyed; registered assets stay.</summary>
        public static void Release<TObject>(AsyncOperationHandle<TObject> handle)
        {
            if (handle.m_Key == null || !s_Placeholders.TryGetValue((handle.m_Key, typeof(TObject)), out Loaded loaded)) return;
            if (--loaded.references > 0) return;
            s_Placeholders.Remove((handle.m_Key, typeof(TObject)));
            Object.Destroy(loaded.asset);
        }

        /// <summary>Destroys an instance made by InstantiateAsync.</summary>
        public static bool ReleaseInstance(AsyncOperationHandle<GameObject> handle)
        {
            if (handle.Result == null) return false;
            Object.Destroy(handle.Result);
            return true;
        }

        private static object Evaluate(object key) => key is AssetReference reference ? reference.RuntimeKey : key;

        private static Object CreatePlaceholder(Type type, string name)
        {
            Object placeholder;
            if (type == typeof(Sprite)) placeholder = Sprite.Create(new Texture2D(4, 4), new Rect(0, 0, 4, 4), new Vector2(0.5f, 0.5f));
            else if (type == typeof(Texture2D) || type == typeof(Texture)) placeholder = new Texture2D(4, 4);
            else if (typeof(ScriptableObject).IsAssignableFrom(type) && !type.IsAbstract) placeholder = ScriptableObject.CreateInstance(type);
            else if (typeof(Object).IsAssignableFrom(type) && !typeof(Component).IsAssignableFrom(type) && type != typeof(GameObject)
                     && !type.IsAbstract && type.GetConstructor(Type.EmptyTypes) != null) placeholder = (Object)Activator.CreateInstance(type);
            else return null;
            placeholder.name = name;
            return placeholder;
        }
    }
}
