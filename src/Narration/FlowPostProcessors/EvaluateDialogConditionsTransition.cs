/*
 * Runs as a coroutine after a flow step. It collects the savable dialog conditions from its table
 * and validates each one that is not yet valid. For each newly validated condition it unlocks the
 * linked platform achievement and waits for the display to show it. PostProcess returns true with
 * that coroutine as its work.
 */
using System.Collections;
using Rentetor.Attributes.Drawers;
using Rentetor.ValleLia.PlayerRun.Achievements;
using Rentetor.Tools;
using Rentetor.Tools.FSM;
using Seaven;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.Narration
{
    [CreateAssetMenu(fileName = "EvaluateDialogConditionsTransition", menuName = "MetalSlug/PlayerRun/Narration/EvaluateDialogConditionsTransition")]
    public class EvaluateDialogConditionsTransition : FlowPostProcessor
    {
        [SerializeField] [SubassetDrawer(AssetName = ".table", OnAfterCreation = "OnAfterTableCreation", OnBeforeDeletion = "OnBeforeDeletion")] private SavableDialogConditionsTable _conditionsTable;
        [SerializeField] private DisplayAchievement _display;
        [SerializeField] private bool _forceValidateOnEvaluate;
        public bool ForceValidate => _forceValidateOnEvaluate;
        protected override bool PostProcess(out IEnumerator postProcess)
        {
            postProcess = PostProcess();
            return true;
        }

        private IEnumerator PostProcess()
        {
            using (var conditions = PoolableList<SavableDialogCondition>.Pool())
            {
                _conditionsTable.FillConditions(conditions.List);
                foreach (var condition in conditions.List)
                {
                    // Validate runs first, so a condition can become valid even when no display is
                    // set. The achievement unlock and the display only happen when a display
                    // exists.
                    if (Validate(condition) && _display.IsNotNull())
                    {
                        PlatformManager.Instance.UnlockAchievement(condition.AchievementData);
                        yield return _display.TryDisplay(condition);
                    }
                }
            }
        }

        private bool Validate(SavableDialogCondition c)
        {
            // The display can cancel a condition, which is then restored to not valid and skipped.
            if (_display.IsNotNull() && _display.CancelValidation(c))
            {
                c.Restore(false);
                return false;
            }
            
            // Conditions that are already valid return false, so their achievement is not unlocked
            // or shown again.
            if (c.IsValid)
                return false;
            
            // With force validation on, each pending condition is marked valid without computing
            // it.
            if (_forceValidateOnEvaluate)
            {
                c.Validate();
                return true;
            }
            
            return c.Evaluate();
        }
    }
}
