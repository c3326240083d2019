/*
 * Pairs one dialog with a list of conditions and reports whether it may play: every condition must
 * pass, and a condition that checks dialog ids is asked about this dialog's own id. The dialog
 * tables and the admin window use FillConditions and EvaluateConditions.
 */
using System.Collections.Generic;
using Rentetor.Tools;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.Narration
{
    [CreateAssetMenu(fileName = "ConditionalDialog", menuName = "MetalSlug/PlayerRun/Narration/ConditionalDialog")]
    public class ConditionalDialog : RentetorScriptableObject
    {
        [SerializeField] private Dialog _dialog;
        [SerializeField] private List<DialogCondition> _conditions;

        internal string UniqueId => Dialog.uniqueId;
        internal Dialog Dialog => _dialog ??= new Dialog();

        internal bool EvaluateConditions()
        {
            // No conditions means the dialog never plays here: a null or empty list returns false.
            if (_conditions.IsNullOrEmpty()) return false;
            foreach (var condition in _conditions)
            {
                if (!EvaluateCondition(condition)) return false;
            }
            return true;
        }

        internal void FillConditions(List<DialogCondition> conditions)
        {
            conditions.AddRange(_conditions);
        }

        internal bool EvaluateCondition(DialogCondition condition)
        {
            if (!condition.IsValid) return false;
            if (condition is IDialogIdCondition c) return c.IsValid(_dialog?.uniqueId);
            return true;
        }
    }
}
