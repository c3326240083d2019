/*
 * Sprite table keyed by dialog condition, which the condition sprite view uses to pick a
 * condition's image.
 */
using Rentetor.ValleLia.PlayerRun.Narration;
using Rentetor.Tools.Tables.Generic;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.Achievements
{
    [CreateAssetMenu(fileName = "NarrationConditionSpriteTable", menuName = "ValleLia/PlayerRun/Narration/NarrationConditionSpriteTable")]
    public class NarrationConditionSpriteTable : SpriteTable<SavableDialogCondition>
    {
    }
}
