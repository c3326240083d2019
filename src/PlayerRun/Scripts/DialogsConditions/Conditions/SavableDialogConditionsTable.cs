/*
 * Holds the configured savable conditions and appends them to a caller-owned list through
 * AddRangeNotNullNoDuplicate. The caller's existing entries are kept, not cleared.
 */
using System.Collections.Generic;
using Rentetor.Tools;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.Narration
{
    [CreateAssetMenu(fileName = "SavableDialogConditionsTable", menuName = "MetalSlug/PlayerRun/Narration/SavableDialogConditionsTable")]
    public class SavableDialogConditionsTable : RentetorScriptableObject
    {
        [SerializeField]
        private List<SavableDialogCondition> _conditions = null;

        internal void FillConditions(List<SavableDialogCondition> conditions) 
            => conditions.AddRangeNotNullNoDuplicate(_conditions);
    }
}
