/*
 * Sequence helpers in the style of LINQ: a First that accepts null, lazy Select and Where, a join
 * with a separator, and a copy into a new list.
 */
using System;
using System.Collections.Generic;

namespace Rentetor.Tools.Extensions
{
    /// <summary>Queries on sequences.</summary>
    public static class EnumerableExtensions
    {
        /// <summary>The first item; default when there is none.</summary>
        public static T First<T>(this IEnumerable<T> items)
        {
            if (items != null)
            {
                // Returns on the first element; an empty or null sequence falls through to
                // default.
                foreach (T item in items) return item;
            }
            return default;
        }

        /// <summary>
        /// Lazy: the source is read, and the selector called, only as the result is enumerated.
        /// </summary>
        public static IEnumerable<TResult> Select<T, TResult>(this IEnumerable<T> items, Func<T, TResult> selector)
        {
            foreach (T item in items) yield return selector(item);
        }

        /// <summary>The items' texts, separated.</summary>
        public static string Join<T>(this IEnumerable<T> items, string separator) => items.ConcatToString(separator);

        /// <summary>
        /// Lazy like Select: the predicate runs on each item only during enumeration.
        /// </summary>
        public static IEnumerable<T> Where<T>(this IEnumerable<T> items, Func<T, bool> predicate)
        {
            foreach (T item in items)
            {
                if (predicate(item)) yield return item;
            }
        }

        /// <summary>
        /// The List constructor copies the items, so later changes to the source do not show in the
        /// result.
        /// </summary>
        public static List<T> ToList<T>(this IEnumerable<T> items) => new List<T>(items);
    }
}
