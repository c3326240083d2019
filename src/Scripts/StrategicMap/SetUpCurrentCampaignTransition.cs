/*
 * Transition step that copies the run save's current campaign into the campaign reference, passing
 * the out value as it is when no campaign is found, and then finishes at once.
 */
using Rentetor.ValleLia.Campaigns;
using Rentetor.Tools;
using Rentetor.Tools.FSM;
using Rentetor.Tools.References;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.StrategicMap
{
  internal class SetUpCurrentCampaignTransition : TransitionView
  {
    #region Serialized

    [SerializeField] private CampaignRunData _save;
    [SerializeField] private CampaignSheetReference _currentCampaign;

    #endregion

    protected override System.Collections.IEnumerator GetRun()
    {
      _save.TryGetCampaign(out var currentCampaign);
      _currentCampaign.SafeSetObject(currentCampaign);
      yield break;
    }
  }
}
