using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Rentetor.Tools
{
    /// <summary>
    /// A pool of scene objects: clones of its prefab under its root, shown when taken and hidden when freed,
    /// taken again before any new clone is made. Taken objects come last among their siblings.
    /// </summary>
    [Serializable]
    public abstract class Pooler<T> where T : Component
    {
        [SerializeField] private T _prefab;
        [SerializeField] private Transform _parent;

        [NonSerialized] private List<T> _used;
        [NonSerialized] private List<T> _free;
        private readonly int _initialCount;

        protected Pooler(int initialCount) => _initialCount = Math.Max(0, initialCount);

        public T Prefab => _prefab;

        public Transform Root => _parent;

        private List<T> Used => _used ??= new List<T>(_initialCount);

        private List<T> Free => _free ??= new List<T>(_initialCount);

        public T Get()
        {
            T item = null;
            while (item == null && Free.Count > 0)
            {
                item = Free[Free.Count - 1];
                Free.RemoveAt(Free.Count - 1);
            }
            if (item == null) item = Object.Instantiate(_prefab, _parent);
            item.transform.SetAsLastSibling();
            item.gameObject.SetActive(true);
            (item as IPoolable)?.Prepare();
            Used.Add(item);
            return item;
        }

        public void Release(T item)
        {
            if (item == null || !Used.Remove(item)) return;
            (item as IPoolable)?.ResetElement();
            item.gameObject.SetActive(false);
            Free.Add(item);
        }

        public void FreeAll()
        {
            foreach (T item in Used.ToArray()) Release(item);
        }

        /// <summary>Frees or takes objects until <paramref name="items"/> holds <paramref name="count"/> of them.</summary>
        public void FreeOrGetCount(List<T> items, int count)
        {
            while (items.Count > count)
            {
                Release(items[items.Count - 1]);
                items.RemoveAt(items.Count - 1);
            }
            while (items.Count < count) items.Add(Get());
        }

        /// <summary>The same, with a separator between two objects, ordered object, separator, object...</summary>
        public void FreeOrGetCount(List<T> items, int count, Pooler<PoolableTransform> separatorPooler, List<PoolableTransform> separators)
        {
            FreeOrGetCount(items, count);
            if (separatorPooler == null || separators == null) return;
            separatorPooler.FreeOrGetCount(separators, Math.Max(0, count - 1));
            for (int i = 0; i < items.Count; i++)
            {
                items[i].transform.SetAsLastSibling();
                if (i < separators.Count) separators[i].transform.SetAsLastSibling();
            }
        }
    }
}
