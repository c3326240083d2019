using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Rentetor.Helpers.Coroutines
{
    /// <summary>Runs routines that belong to no scene object, on a hidden runner that survives scene loads.</summary>
    public static class CoroutineHelper
    {
        private static Runner _runner;

        /// <summary>A routine that ends at once.</summary>
        public static IEnumerator Null
        {
            get { yield break; }
        }

        private static Runner Host
        {
            get
            {
                if (_runner == null)
                {
                    var gameObject = new GameObject(nameof(CoroutineHelper));
                    Object.DontDestroyOnLoad(gameObject);
                    _runner = gameObject.AddComponent<Runner>();
                }
                return _runner;
            }
        }

        public static WaitForRentetorCoroutine StartCoroutine(IEnumerator routine) => new WaitForRentetorCoroutine(Host, routine);

        public static WaitForRentetorCoroutine StartAndAddRoutine(IEnumerator routine, List<WaitForRentetorCoroutine> routines)
        {
            var started = StartCoroutine(routine);
            routines?.Add(started);
            return started;
        }

        /// <summary>Waits until every routine of the list has ended.</summary>
        public static IEnumerator WaitForRoutines(List<WaitForRentetorCoroutine> routines)
        {
            while (IsAnyRunningRoutines(routines))
            {
                yield return null;
            }
        }

        public static bool IsAnyRunningRoutines(List<WaitForRentetorCoroutine> routines) => IsAnyRunningRoutines(routines, out _);

        /// <summary>True while one of the routines runs; <paramref name="running"/> is the first one found running.</summary>
        public static bool IsAnyRunningRoutines(List<WaitForRentetorCoroutine> routines, out WaitForRentetorCoroutine running)
        {
            running = routines?.Find(routine => routine != null && routine.keepWaiting);
            return running != null;
        }

        public static void ClearStoppedRoutines(List<WaitForRentetorCoroutine> routines)
        {
            routines?.RemoveAll(routine => routine == null || !routine.keepWaiting);
        }

        private class Runner : MonoBehaviour
        {
        }
    }
}
