/*
 * Yield instruction that keeps waiting until scaled game time reaches a deadline fixed at
 * construction.
 */
using UnityEngine;

namespace Rentetor.Helpers.Coroutines
{
    /// <summary>Waits the given seconds of game time.</summary>
    public class RentetorWaitForSeconds : CustomYieldInstruction
    {
        private readonly float _end;

        public RentetorWaitForSeconds(float seconds) => _end = Time.time + seconds;

        /// <summary>
        /// With timeScale 0, Time.time stalls and the wait does not end.
        /// </summary>
        public override bool keepWaiting => Time.time < _end;
    }
}
