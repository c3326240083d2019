/*
 * Condition that passes when the campaign save reports the campaign completed, or always when
 * _alwaysTrue is set.
 */
using UnityEngine;

using Rentetor.Tools.FSM;
using Rentetor.Tools.References;

namespace Rentetor.ValleLia.PlayerRun {
    [CreateAssetMenu(fileName = nameof(VictoryCampaignRunCondition), menuName = "MetalSlug/PlayerRun/EndRun/" + nameof(VictoryCampaignRunCondition))]
    internal class VictoryCampaignRunCondition : FsmCondition {
        [SerializeField]
        private CampaignRunData _campaignSave = default;

        /// <summary>
        /// When set, the save check is skipped.
        /// </summary>
        [SerializeField]
        private bool _alwaysTrue = default;

        public override bool IsValid() {
            return _alwaysTrue || _campaignSave.IsCampaignCompleted();
        }
    }
}
