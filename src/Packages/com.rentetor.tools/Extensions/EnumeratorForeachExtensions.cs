using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Rentetor.Tools.Extensions
{
    /// <summary>Runs routines that compute (fills, draws) rather than wait: at once, or a slice of time per frame.</summary>
    public static class EnumeratorForeachExtensions
    {
        /// <summary>Runs the routine, and the routines it yields, to their end at once.</summary>
        public static void Foreach(this IEnumerator routine)
        {
            foreach (object _ in Steps(routine))
            {
            }
        }

        /// <summary>Runs the routine (and the routines it yields), giving the frame back each time <paramref name="seconds"/> of real time went by.</summary>
        public static IEnumerator ForeachTime(this IEnumerator routine, float seconds)
        {
            float start = Time.realtimeSinceStartup;
            foreach (object _ in Steps(routine))
            {
                if (Time.realtimeSinceStartup - start >= seconds)
                {
                    yield return null;
                    start = Time.realtimeSinceStartup;
                }
            }
        }

        private static IEnumerable<object> Steps(IEnumerator routine)
        {
            var stack = new Stack<IEnumerator>();
            if (routine != null) stack.Push(routine);
            while (stack.Count > 0)
            {
                IEnumerator current = stack.Peek();
                if (!current.MoveNext())
                {
                    stack.Pop();
                    continue;
                }
                if (current.Current is IEnumerator nested) stack.Push(nested);
                else yield return current.Current;
            }
        }
    }
}
