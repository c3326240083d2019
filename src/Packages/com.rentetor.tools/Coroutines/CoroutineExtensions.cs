using Rentetor.Helpers.Coroutines;

namespace Rentetor
{
    public static class CoroutineExtensions
    {
        public static bool IsNullOrStopped(this WaitForRentetorCoroutine routine) => routine == null || !routine.keepWaiting;

        public static void SafeStopIfRunning(this WaitForRentetorCoroutine routine) => routine?.Stop();
    }
}
