using System.Collections;

namespace Rentetor.Helpers.Coroutines
{
    public static class EnumeratorExtensions
    {
        /// <summary>Starts the routine on the <see cref="CoroutineHelper"/> runner.</summary>
        public static WaitForRentetorCoroutine StartCoroutine(this IEnumerator routine) => CoroutineHelper.StartCoroutine(routine);

        /// <summary>Starts the routine (an animation...) and goes on without waiting for it.</summary>
        public static WaitForRentetorCoroutine Start(this IEnumerator routine) => StartCoroutine(routine);

        /// <summary>Waits <paramref name="frames"/> frames.</summary>
        public static IEnumerator WaitForFrames(this int frames)
        {
            for (int i = 0; i < frames; i++) yield return null;
        }
    }
}
