/*
 * A savable condition whose Compute is always false, so only Validate or Restore can mark it
 * valid.
 */
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.Narration
{
    [CreateAssetMenu(fileName = "DummyDialogCondition", menuName = "MetalSlug/PlayerRun/Narration/Conditions/DummyDialogCondition")]
    internal class DummyDialogCondition : SavableDialogCondition
    {
        protected override bool Compute()
        {
            return false;
        }
    }
}
