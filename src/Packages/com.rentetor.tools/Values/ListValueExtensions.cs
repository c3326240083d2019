using System.Collections.Generic;
using Values;

namespace Rentetor
{
    public static class ListValueExtensions
    {
        /// <summary>Makes the list value hold exactly <paramref name="items"/> (does nothing on a missing list value).</summary>
        public static void SafeSynchronize<T>(this ListValue<T> list, IEnumerable<T> items)
        {
            if (list != null) list.Set(items);
        }
    }
}
