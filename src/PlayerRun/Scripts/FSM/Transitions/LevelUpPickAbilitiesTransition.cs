/*
 * Transition that fills the level-up entries from a seed taken from the random asset, in one step
 * before the coroutine ends. The admin panel can later refill the same entries with another seed.
 */
using Rentetor.Tools;
using Rentetor.Tools.FSM;
using System.Collections;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun
{
    internal class LevelUpPickAbilitiesTransition : TransitionView
    {
        #region Fields
        [SerializeField]
        private FillLevelUpEntries _fillLevelUpEntries = default;
        [SerializeField]
        private RandomThreadAsset _random = default;
        #endregion

        #region Main
        protected override IEnumerator GetRun()
        {
            _fillLevelUpEntries.Fill(_random.GetRandomSeed());
            yield break;
        }
        #endregion
    }
}
