using System.Collections.Generic;

namespace Rentetor.Tools
{
    /// <summary>A static pool of plain objects: Get takes a freed one (or a new one), Free gives it back reset.</summary>
    public static class StaticPooler<T> where T : class, new()
    {
        private static readonly Stack<T> FreeItems = new Stack<T>();

        public static T Get()
        {
            T item = FreeItems.Count > 0 ? FreeItems.Pop() : new T();
            (item as IPoolable)?.Prepare();
            return item;
        }

        public static void Free(T item)
        {
            if (item == null || FreeItems.Contains(item)) return;
            (item as IPoolable)?.ResetElement();
            FreeItems.Push(item);
        }
    }
}
