/*
 * Leaves the true-ending unlock check entirely to MacroNarrationStructure.
 */
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.Narration
{
    [CreateAssetMenu(fileName = "UnlockTrueEndingCondition" , menuName = "ValleLia/PlayerRun/Narration/Conditions/UnlockTrueEndingCondition")]
    internal class UnlockTrueEndingCondition : SavableDialogCondition
    {
        [SerializeField] private MacroNarrationStructure _structure = null;

        protected override bool Compute() => _structure.EvaluateTrueEndingUnlockCondition();
    }
}
