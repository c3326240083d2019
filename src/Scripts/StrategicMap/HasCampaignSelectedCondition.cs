/*
 * FSM condition asset that passes when the campaign run save yields a current campaign. The
 * campaign itself is discarded, and only the success of TryGetCampaign counts.
 */
using Rentetor.ValleLia.Campaigns;
using Rentetor.Tools.FSM;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.StrategicMap
{
  [CreateAssetMenu(fileName = "HasCampaignSelectedCondition", menuName = "MetalSlug/PlayerRun/Campaigns/HasCampaignSelectedCondition")]
  internal class HasCampaignSelectedCondition : FsmCondition
  {
    #region Serialized

    [SerializeField] private CampaignRunData _save;
    
    #endregion
    
    public override bool IsValid()
    {
      return _save.TryGetCampaign(out _);
    }
  }
}
