/*
 * Decides whether a run ends in victory, for use as a state machine condition. The campaign
 * victory check must pass, a current campaign must be readable from the save, and the run
 * structure must count that campaign as final. A debug flag can force the result to true.
 */
using Rentetor.ValleLia.Campaigns;
using Rentetor.ValleLia.PlayerRun.Campaign;
using Rentetor.Tools;
using Rentetor.Tools.FSM;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun
{
    [CreateAssetMenu(fileName = nameof(VictoryEndRunCondition), menuName = "MetalSlug/PlayerRun/EndRun/" + nameof(VictoryEndRunCondition))]
    internal class VictoryEndRunCondition : FsmCondition
    {
        [SerializeField] private FullRunStructure _fullRunStructure;
        [SerializeField] private CampaignRunData _campaignSave;
        [SerializeField] private VictoryCampaignRunCondition _campaignVictory;
        [SerializeField] private bool _alwaysTrue;

        public override bool IsValid()
        {
            // Debug override set by DebugValidate; when set, every other check is skipped.
            if (_alwaysTrue) return true;

            if (!_campaignVictory.IsValid())
                return false;

            if (!_campaignSave.TryGetCampaign(out CampaignSheet campaign))
                return false;

            return _fullRunStructure.IsFinal(campaign);
        }

        internal void DebugValidate()
        {
            _alwaysTrue = true;
        }

        internal void ClearDebug()
        {
            _alwaysTrue = false;
        }
    }
}
