/*
 * Transition step that clears the tactic map flow manager, passing true to ClearAll, and returns
 * CoroutineHelper.Null as its run.
 */
using Rentetor.Helpers.Coroutines;
using Rentetor.ValleLia.TacticMap.Flow;
using Rentetor.Tools;
using Rentetor.Tools.FSM;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.StrategicMap
{
  internal class ClearTacticMap : TransitionView
  {
    #region Serialized

    [SerializeField] private TacticMapFlowManager _flow;

    #endregion
    
    protected override System.Collections.IEnumerator GetRun()
    {
      _flow.ClearAll(true);
      return CoroutineHelper.Null;
    }
  }
}
