using System.Collections.Generic;

namespace Rentetor
{
    public static class CollectionExtensions
    {
        public static bool IsNullOrEmpty<T>(this IEnumerable<T> collection)
        {
            if (collection == null) return true;
            if (collection is ICollection<T> c) return c.Count == 0;
            using IEnumerator<T> e = collection.GetEnumerator();
            return !e.MoveNext();
        }

        public static bool IsNotNullOrEmpty<T>(this IEnumerable<T> collection) => !collection.IsNullOrEmpty();

        /// <summary>The element at index, or default when the list is null or too short.</summary>
        public static T SafeGet<T>(this IReadOnlyList<T> list, int index = 0) => list.SafeGetWithDefault(index);

        /// <summary>True when the collection holds one of the items at least.</summary>
        public static bool ContainsAny<T>(this ICollection<T> collection, IEnumerable<T> items)
        {
            if (collection == null || items == null) return false;
            foreach (T item in items)
            {
                if (collection.Contains(item)) return true;
            }
            return false;
        }

        /// <summary>Adds the item unless it is null (or a destroyed object) or already in the collection; true when added.</summary>
        public static bool AddNotNullNoDuplicate<T>(this ICollection<T> collection, T item)
        {
            if (collection == null || item.IsNull() || collection.Contains(item)) return false;
            collection.Add(item);
            return true;
        }

        public static void AddRangeNotNullNoDuplicate<T>(this ICollection<T> collection, IEnumerable<T> items)
        {
            if (items == null) return;
            foreach (T item in items) collection.AddNotNullNoDuplicate(item);
        }

        /// <summary>Makes the collection hold exactly the given items, in their order.</summary>
        public static void Synchronize<T>(this ICollection<T> collection, IEnumerable<T> items)
        {
            if (collection == null || ReferenceEquals(collection, items)) return;
            collection.Clear();
            if (items == null) return;
            foreach (T item in items) collection.Add(item);
        }

        public static T SafeGetWithDefault<T>(this IReadOnlyList<T> list, int index, T defaultValue = default)
        {
            return list != null && index >= 0 && index < list.Count ? list[index] : defaultValue;
        }
    }
}
