/*
 * Met when the saved dialog condition evaluates to the required value, which is true by default;
 * with no condition assigned it is never met, whatever the required value.
 */
using Rentetor.ValleLia.PlayerRun.Narration;
using Rentetor.Tools;
using Rentetor.Tools.Tutorials;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.Tutorials
{
    internal class NarrationTutorialCondition : TutorialCondition
    {
        [SerializeField]
        private SavableDialogCondition _condition;
        [SerializeField]
        private bool _requiredValue = true;
        
        protected override bool Compute()
        {
            return _condition.IsNotNull() && _condition.Evaluate() == _requiredValue;
        }
    }
}
