/*
 * Passes when every listed requirement is valid and the victory end-run condition holds.
 * MacroNarrationStructure then decides, from the full run save, whether the true ending was
 * completed. Requirements are checked first and stop at the first failure.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.Narration
{
    [CreateAssetMenu(fileName = "TrueEndingCompleteCondition" , menuName = "ValleLia/PlayerRun/Narration/Conditions/TrueEndingCompleteCondition")]
    internal class TrueEndingCompleteCondition : SavableDialogCondition
    {
        [SerializeField] private List<DialogCondition>      _requirements   = null;
        [SerializeField] private MacroNarrationStructure    _structure      = null;
        [SerializeField] private VictoryEndRunCondition     _victory        = null;
        [SerializeField] private FullRunData                _fullRunSave    = null;

        protected override bool Compute()
        {
            if(!CheckRequirement()) return false;
            if(!_victory.IsValid()) return false;

            return _structure.EvaluateTrueEndingCompletedCondition(_fullRunSave);
        }
        
        private bool CheckRequirement()
        {
            foreach(DialogCondition requirement in _requirements)
            {
                if(!requirement.IsValid) return false;
            }
            return true;
        }
    }
}
