/*
 * Passes when at least _requiredValid of the listed savable conditions evaluate true. A
 * requirement of zero or less passes at once without evaluating any of them.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.Narration
{
    [CreateAssetMenu(fileName = "ListCountCondition", menuName = "MetalSlug/PlayerRun/Narration/Conditions/ListCountCondition")]
    internal class ListCountCondition : SavableDialogCondition
    {
        [SerializeField]
        private int _requiredValid = 0;
        [SerializeField]
        private List<SavableDialogCondition> _list = null;

        private int Count => _list.Count;

        protected override bool Compute()
        {
            if (_requiredValid <= 0)
                return true;

            int count = 0;
            // The loop never stops early, so every child is evaluated and each one can latch valid
            // on this call. For example, with a requirement of 2, 3 true children still get all 3
            // latched.
            foreach (var condition in _list)
                if (condition.Evaluate())
                    ++count;
            return count >= _requiredValid;
        }
    }
}
