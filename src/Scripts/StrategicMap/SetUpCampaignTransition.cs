/*
 * Transition step that reads the current campaign from the run save and stores it in the campaign
 * reference whether or not one was found. It then sets up the mission selection controller from
 * that campaign, or only its nodes when there is none, without yielding.
 */
using Rentetor.ValleLia.Campaigns;
using Rentetor.ValleLia.StrategicMap;
using Rentetor.Tools;
using Rentetor.Tools.FSM;
using Rentetor.Tools.References;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.StrategicMap
{
  internal class SetUpCampaignTransition : TransitionView
  {
    #region Serialized

    [SerializeField] private CampaignRunData _save;
    [SerializeField] private CampaignSheetReference _currentCampaign;
    [SerializeField] private MissionSelectionController _controller;

    #endregion
    
    protected override System.Collections.IEnumerator GetRun()
    {
      var success = _save.TryGetCampaign(out var currentCampaign);
      _currentCampaign.SafeSetObject(currentCampaign);
      
      if (success)
      {
        _controller.SetUpCampaign(currentCampaign);
      }
      else
      {
        _controller.SetUpNodes();
      }
      yield break;
    }
  }
}
