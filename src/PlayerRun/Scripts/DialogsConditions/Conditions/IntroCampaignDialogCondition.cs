/*
 * True on the strategic map's first node while the campaign victory condition is not yet valid.
 */
using Rentetor.ValleLia.StrategicMap;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.Narration
{
    [CreateAssetMenu(fileName = "IntroCampaignDialogCondition", menuName = "MetalSlug/PlayerRun/Narration/Conditions/IntroCampaignDialogCondition")]
    internal class IntroCampaignDialogCondition : DialogCondition
    {
        [SerializeField]
        private StrategicMapContext _context = null;
        [SerializeField]
        private VictoryCampaignRunCondition _condition = null;

        protected override bool Compute()
        {
            return _context.IsFirstNode && !_condition.IsValid();
        }
    }
}
