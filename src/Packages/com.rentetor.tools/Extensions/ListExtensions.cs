using System;
using System.Collections.Generic;
using Rentetor.Tools;

namespace Rentetor
{
    public static class ListExtensions
    {
        public static bool IsNullOrEmpty<T>(List<T> list) => list == null || list.Count == 0;

        /// <summary>The count, 0 for a null collection.</summary>
        public static int SafeCount<T>(this IReadOnlyCollection<T> collection) => collection?.Count ?? 0;

        /// <summary>Removes and gives the last element (default when empty).</summary>
        public static T RemoveAndGetLast<T>(this List<T> list)
        {
            if (list == null || list.Count == 0) return default;
            T last = list[list.Count - 1];
            list.RemoveAt(list.Count - 1);
            return last;
        }

        /// <summary>The last item, or default for an empty list.</summary>
        public static T Last<T>(this List<T> list) => list.Count > 0 ? list[list.Count - 1] : default;

        /// <summary>Removes each of <paramref name="items"/> from the list.</summary>
        public static void RemoveRange<T>(this List<T> list, IEnumerable<T> items) => list.RemoveAll(System.Linq.Enumerable.ToList(items).Contains);

        /// <summary>Cuts the list to <paramref name="count"/> items, or fills it up to that many with <paramref name="fill"/>.</summary>
        public static void Resize<T>(this List<T> list, int count, T fill = default)
        {
            if (list.Count > count) list.RemoveRange(count, list.Count - count);
            while (list.Count < count) list.Add(fill);
        }

        /// <summary>Removes the item at index and gives it; default when the list has none there.</summary>
        public static bool TryRemove<T>(this List<T> list, T item) => list != null && list.Remove(item);

        public static T RemoveAtAndGet<T>(this List<T> list, int index)
        {
            if (list == null || index < 0 || index >= list.Count) return default;
            T item = list[index];
            list.RemoveAt(index);
            return item;
        }

        public static bool TryFind<T>(this List<T> list, Predicate<T> match, out T found)
        {
            int index = list?.FindIndex(match) ?? -1;
            found = index >= 0 ? list[index] : default;
            return index >= 0;
        }

        /// <summary>Removes and gives an element picked with UnityEngine.Random; false when the list is empty.</summary>
        public static bool TryRandomPop<T>(this List<T> list, out T item)
        {
            if (list == null || list.Count == 0)
            {
                item = default;
                return false;
            }
            int index = UnityEngine.Random.Range(0, list.Count);
            item = list[index];
            list.RemoveAt(index);
            return true;
        }

        /// <summary>An element picked with UnityEngine.Random, each as likely; false when the list is empty.</summary>
        public static bool TryRandom<T>(this List<T> list, out T item, out int index)
        {
            index = list == null || list.Count == 0 ? -1 : UnityEngine.Random.Range(0, list.Count);
            item = index < 0 ? default : list[index];
            return index >= 0;
        }

        /// <summary>An element picked with UnityEngine.Random, as likely as its weight; false when none weighs more than 0.</summary>
        public static bool TryRandom<T>(this List<T> list, Func<T, int> weight, out T item, out int index) =>
            SystemRandomExtensions.TryPickWeighted(list, weight, total => UnityEngine.Random.Range(0, total), out item, out index);

        /// <summary>Removes and gives an element picked with UnityEngine.Random (default when empty).</summary>
        public static T PopRandom<T>(this List<T> list) => list.TryRandomPop(out T item) ? item : default;

        /// <summary>An element picked with UnityEngine.Random among those not in <paramref name="excluded"/> (default when none is left).</summary>
        public static T RandomExcluding<T>(this List<T> list, List<T> excluded) => list.FindAll(i => excluded == null || !excluded.Contains(i)).Random();

        /// <summary>True when both lists hold the same elements, whatever their order.</summary>
        public static bool Identical<T>(this List<T> list, List<T> other)
        {
            return list.Count == other.Count && list.TrueForAll(other.Contains) && other.TrueForAll(list.Contains);
        }

        /// <summary>Brings a list of pooled items to <paramref name="count"/>: the extra ones freed, the missing ones taken from the pool.</summary>
        public static void FreeOrGetCount<T>(this List<T> list, int count) where T : class, new()
        {
            while (list.Count > count) StaticPooler<T>.Free(list.RemoveAndGetLast());
            while (list.Count < count) list.Add(StaticPooler<T>.Get());
        }

        /// <summary>Adds the items that are not null (nor destroyed objects).</summary>
        public static void AddRangeNotNull<T>(this ICollection<T> collection, IEnumerable<T> items)
        {
            if (items == null) return;
            foreach (T item in items)
            {
                if (!item.IsNull()) collection.Add(item);
            }
        }

        /// <summary>Shuffles in place with UnityEngine.Random (Fisher-Yates).</summary>
        public static void Shuffle<T>(this IList<T> list)
        {
            for (int i = list.Count - 1; i > 0; i--)
            {
                int j = UnityEngine.Random.Range(0, i + 1);
                (list[i], list[j]) = (list[j], list[i]);
            }
        }

        /// <summary>Inserts at <paramref name="index"/>, or adds at the end when the index is out of range.</summary>
        public static void SafeInsert<T>(this List<T> list, int index, T item)
        {
            if (index >= 0 && index <= list.Count) list.Insert(index, item);
            else list.Add(item);
        }

        /// <summary>An element picked with UnityEngine.Random (default when empty).</summary>
        public static T Random<T>(this IList<T> list)
            => list == null || list.Count == 0 ? default : list[UnityEngine.Random.Range(0, list.Count)];

        /// <summary>True when the list holds every one of the items.</summary>
        public static bool Contains<T>(this List<T> list, List<T> items) => items.TrueForAll(list.Contains);

        /// <summary>The index after (or before, backward) <paramref name="index"/>, going round the list's ends.</summary>
        public static int Cycle<T>(this IList<T> list, int index, bool backward) => (index + (backward ? -1 : 1) + list.Count) % list.Count;

        public static bool InRange<T>(this IList<T> list, int index) => list != null && index >= 0 && index < list.Count;

        public static bool TryGet<T>(this IList<T> list, int index, out T item)
        {
            bool inRange = list.InRange(index);
            item = inRange ? list[index] : default;
            return inRange;
        }

        /// <summary>The elements' ToString joined by <paramref name="separator"/>.</summary>
        public static string ConcatToString<T>(this IEnumerable<T> items, string separator) => items == null ? string.Empty : string.Join(separator, items);
    }
}
