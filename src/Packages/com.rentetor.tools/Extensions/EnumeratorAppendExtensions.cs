using System;
using System.Collections;

namespace Rentetor.Tools.Extensions
{
    /// <summary>Chains routines: the first one runs to its end, then the next one (or the action).</summary>
    public static class EnumeratorAppendExtensions
    {
        public static IEnumerator Append(this IEnumerator routine, IEnumerator next)
        {
            if (routine != null) yield return routine;
            if (next != null) yield return next;
        }

        public static IEnumerator Append(this IEnumerator routine, Action next)
        {
            if (routine != null) yield return routine;
            next?.Invoke();
        }
    }
}
