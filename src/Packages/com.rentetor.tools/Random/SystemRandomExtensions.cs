using System;
using System.Collections.Generic;

namespace Rentetor
{
    /// <summary>Draws items of lists with a seeded <see cref="System.Random"/>, so that the same seed draws the same items.</summary>
    public static class SystemRandomExtensions
    {
        /// <summary>An item of the list, each as likely; false when the list is empty.</summary>
        public static bool TryRandom<T>(this System.Random random, IReadOnlyList<T> list, out T item, out int index)
        {
            index = list.IsNullOrEmpty() ? -1 : random.Next(list.Count);
            item = index < 0 ? default : list[index];
            return index >= 0;
        }

        /// <summary>An item of the list, as likely as its weight; false when no item weighs more than 0.</summary>
        public static bool TryRandom<T>(this System.Random random, IReadOnlyList<T> list, Func<T, int> weight, out T item, out int index) =>
            TryPickWeighted(list, weight, random.Next, out item, out index);

        /// <summary>An item of the list, as likely as its weight, <paramref name="next"/> giving a draw below the total weight.</summary>
        internal static bool TryPickWeighted<T>(IReadOnlyList<T> list, Func<T, int> weight, Func<int, int> next, out T item, out int index)
        {
            int total = 0;
            for (int i = 0; list != null && i < list.Count; i++) total += Math.Max(0, weight(list[i]));
            int draw = total > 0 ? next(total) : -1;
            for (index = 0; draw >= 0 && index < list.Count; index++)
            {
                draw -= Math.Max(0, weight(list[index]));
                if (draw < 0)
                {
                    item = list[index];
                    return true;
                }
            }
            item = default;
            index = -1;
            return false;
        }
    }
}
