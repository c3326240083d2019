/*
 * Handle for a routine run on a MonoBehaviour that can also be yielded: Wrap clears IsRunning when
 * the routine ends, Stop clears it early, and the wait also ends once the owner is destroyed.
 */
using System.Collections;
using UnityEngine;

namespace Rentetor.Helpers.Coroutines
{
    /// <summary>A routine started through <see cref="CoroutineHelper"/>; yield it to wait for its end.</summary>
    public class WaitForRentetorCoroutine : CustomYieldInstruction
    {
        private readonly MonoBehaviour _owner;
        private Coroutine _coroutine;

        internal WaitForRentetorCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            _owner = owner;
            IsRunning = true;
            _coroutine = owner.StartCoroutine(Wrap(routine));
        }

        public bool IsRunning { get; private set; }

        /// <summary>
        /// A destroyed owner stops its coroutines before Wrap can clear the flag, so the owner is
        /// checked too.
        /// </summary>
        public override bool keepWaiting => IsRunning && _owner != null;

        public void Stop()
        {
            if (!IsRunning) return;
            IsRunning = false;
            // A destroyed owner or a missing coroutine leaves nothing to stop.
            if (_owner != null && _coroutine != null) _owner.StopCoroutine(_coroutine);
        }

        private IEnumerator Wrap(IEnumerator routine)
        {
            // The inner routine runs nested, and the flag is cleared only after it finishes.
            yield return routine;
            IsRunning = false;
        }
    }
}
