/*
 * Declares a text table keyed by dialog condition, used for achievement names and descriptions,
 * and a serializable source type tied to that table.
 */
using Rentetor.ValleLia.PlayerRun.Narration;
using Rentetor.Tools;
using Rentetor.Tools.Localization;
using Rentetor.Tools.Tables;
using Rentetor.Tools.Tables.Generic;
using System;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.Achievements
{
    [CreateAssetMenu(fileName = "NarrationConditionTextTable", menuName = "ValleLia/PlayerRun/Narration/NarrationConditionTextTable")]
    public class NarrationConditionTextTable : AssetListTextTable<SavableDialogCondition>
    {
    }
    
    [Serializable]
    public class NarrationConditionTextTableSource : TextTableSource<SavableDialogCondition, NarrationConditionTextTable>
    {
    }
}
