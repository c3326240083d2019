/*
 * Extension shortcuts over WaitForRentetorCoroutine handles: checks and stops that accept a null
 * handle, and starting a routine on CoroutineHelper's runner while recording its handle in a list,
 * in either argument order.
 */
using System.Collections;
using System.Collections.Generic;
using Rentetor.Helpers.Coroutines;

namespace Rentetor
{
    public static class CoroutineExtensions
    {
        /// <summary>
        /// A handle counts as stopped once keepWaiting is false: its routine ended, Stop was
        /// called, or its runner was destroyed.
        /// </summary>
        public static bool IsNullOrStopped(this WaitForRentetorCoroutine routine) => routine == null || !routine.keepWaiting;

        public static void SafeStopIfRunning(this WaitForRentetorCoroutine routine) => routine?.Stop();

        /// <summary>Starts <paramref name="routine"/> and keeps it with <paramref name="routines"/>, to wait for them all.</summary>
        public static WaitForRentetorCoroutine StartAndAddRoutine(this List<WaitForRentetorCoroutine> routines, IEnumerator routine)
            => CoroutineHelper.StartAndAddRoutine(routine, routines);

        /// <summary>
        /// Same as the list-first overload, so a call can chain off a routine expression.
        /// </summary>
        public static WaitForRentetorCoroutine StartAndAddRoutine(this IEnumerator routine, List<WaitForRentetorCoroutine> routines)
            => CoroutineHelper.StartAndAddRoutine(routine, routines);
    }
}
