using System.Collections;

namespace Rentetor.Helpers.Coroutines
{
    public static class EnumeratorExtensions
    {
        /// <summary>Starts the routine on the <see cref="CoroutineHelper"/> runner.</summary>
        public static WaitForRentetorCoroutine StartCoroutine(this IEnumerator routine) => CoroutineHelper.StartCoroutine(routine);
    }
}
