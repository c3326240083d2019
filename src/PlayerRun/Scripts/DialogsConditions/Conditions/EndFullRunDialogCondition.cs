/*
 * Passes through the end-of-run victory condition's IsValid(). It is not savable, so it is
 * recomputed on every read.
 */
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.Narration
{
    [CreateAssetMenu(fileName = "EndFullRunDialogCondition", menuName = "MetalSlug/PlayerRun/Narration/Conditions/EndFullRunDialogCondition")]
    internal class EndFullRunDialogCondition : DialogCondition
    {
        [SerializeField]
        private VictoryEndRunCondition _condition = null;

        protected override bool Compute()
        {
            return _condition.IsValid();
        }
    }
}
