/*
 * Boss reaction that is valid only when its optional saved dialog condition holds and
 * RandomHelper.Roll100 passes with _probability. A missing condition counts as satisfied.
 */
using Rentetor.ValleLia.Bosses;
using Rentetor.Tools;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.Narration
{
    public class ConditionalMargaretReaction : BossMargaretReaction
    {
        [SerializeField] private SavableDialogCondition _condition;
        [SerializeField] private int _probability = 100;

        protected override bool IsValid() => (!_condition.IsNotNull() || _condition.Valid) && RandomHelper.Roll100(_probability);
    }
}
