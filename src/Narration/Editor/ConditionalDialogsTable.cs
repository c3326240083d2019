/*
 * Chooses one playable dialog from a list of conditional dialogs. Conditions are grouped once into
 * a map from each condition to the dialogs that use it, so a condition shared by several dialogs
 * is evaluated once per query. A query starts from all listed dialogs, removes those that each
 * condition rules out, stops early once none are left, and then picks either the first remaining
 * dialog or a random one.
 */
using System.Collections.Generic;
using System.Linq;
using Rentetor.Tools;
using UnityEngine;
using UnityEngine.Localization.SmartFormat.PersistentVariables;

namespace Rentetor.ValleLia.PlayerRun.Narration
{
    [CreateAssetMenu(fileName = "ConditionalDialogsTable", menuName = "MetalSlug/PlayerRun/Narration/ConditionalDialogsTable")]
    public class ConditionalDialogsTable : RentetorScriptableObject
    {
        private const string DialogsGroup = "Dialogs";
        private const string SearchGroup = "Search";


        [SerializeField] bool _randomPick;
        [SerializeField] private List<ConditionalDialog> _dialogs;
        [System.NonSerialized]
        private Dictionary<DialogCondition, HashSet<ConditionalDialog>> _conditionMap;

        internal bool TryGetValidDialog(out Dialog dialog)
        {
            var map = GetMap();

            using (_dialogs.PoolHash(out var dialogSet))
            {
                foreach (var pair in map)
                {
                    var condition = pair.Key;
                    if (!condition.IsValid)
                    {
                        // An invalid condition rules out every dialog using it: if d1 and d2 share
                        // condition A and A is invalid, both leave the set.
                        dialogSet.ExceptWith(pair.Value);
                    }
                    else if (condition is IDialogIdCondition idCondition)
                    {
                        foreach (var dialogForCondition in pair.Value)
                        {
                            // A valid id condition can still reject particular dialogs, so each
                            // one is checked against its own id.
                            if (!idCondition.IsValid(dialogForCondition.UniqueId)) dialogSet.Remove(dialogForCondition);
                        }
                    }
                    //if the set is already empty, no need to compute any further
                    if (dialogSet.Count <= 0)
                    {
                        dialog = null;
                        return false;
                    }
                }
                // A dialog that no condition rules out stays in the set, including one whose
                // condition list is empty.
                dialog = Pick(dialogSet)?.Dialog;
                return dialog != null;
            }
        }

        internal void FillDialogs(List<ConditionalDialog> dialogs)
        {
            dialogs.AddRangeNotNullNoDuplicate(_dialogs);
        }

        private Dictionary<DialogCondition, HashSet<ConditionalDialog>> GetMap()
        {
            if (_conditionMap == null)
            {
                _conditionMap = new Dictionary<DialogCondition, HashSet<ConditionalDialog>>(16);
                ComputeMap(_conditionMap, _dialogs);
            }
            return _conditionMap;
        }

        private void ComputeMap(Dictionary<DialogCondition, HashSet<ConditionalDialog>> map, IEnumerable<ConditionalDialog> dialogs)
        {
            using (PoolableList<DialogCondition>.Pool(out var conditions))
            {
                foreach (var dialog in dialogs)
                {
                    // Null dialogs and dialogs with no entries get no map entries.
                    if (dialog.IsNull() || dialog.Dialog.entries.IsNullOrEmpty()) continue;
                    conditions.Clear();
                    dialog.FillConditions(conditions);
                    foreach (var condition in conditions)
                    {
                        if (!map.TryGetValue(condition, out var set))
                        {
                            map[condition] = set = new HashSet<ConditionalDialog>();
                        }
                        set.Add(dialog);
                    }
                }
            }
        }

        #region Editor
        private void OnValueChange()
        {
            _conditionMap = null;
        }

        ConditionalDialog Pick(HashSet<ConditionalDialog> validDialogs)
        {
            // Without random pick the result is whichever dialog the set enumerates first.
            if (!_randomPick) return validDialogs.FirstOrDefault();
            using (PoolableList<ConditionalDialog>.Pool(out var list))
            {
                list.AddRange(validDialogs);
                return list.Random();
            }
        }
        #endregion

    }
}
