/*
 * Passes only when every listed condition evaluates true. It stops at the first false one, so
 * later conditions are not evaluated, and an empty list passes.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.Narration
{
    internal class AndDialogCondition : SavableDialogCondition
    {
        [SerializeField] private List<SavableDialogCondition> _list;

        protected override bool Compute()
        {
            foreach (var condition in _list)
            {
                if (!condition.Evaluate())
                    return false;
            }

            return true;
        }
    }
}
