/*
 * State that checks user engagement on each update. When the platform needs none, or the user has
 * already engaged, it requests the next state. Otherwise it calls EngageUser again on every update
 * until that check passes.
 */
using Rentetor.Helpers.Coroutines;
using Rentetor.Tools.FSM;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.Profiles
{
  public class EngagementScreenController : StateController
  {
    protected override void Activate()
    {
    }

    protected override void Deactivate()
    {
    }

    protected override void CleanUp()
    {
    }

    protected override void UpdateController()
    {
      base.UpdateController();
      
      if (!Seaven.PlatformManager.Instance.GetUserEngagementManager().NeedUserEngagement() ||
          Seaven.PlatformManager.Instance.GetUserEngagementManager().UserEngaged())
      {
        TryRequestNextState();
        return;
      }
      Seaven.PlatformManager.Instance.GetUserEngagementManager().EngageUser();
    }
  }
}
