/*
 * Transition step that finds the scene's TilemapGraph and waits for the tactic map flow manager to
 * prepare with it. If no graph is found, FindObjectOfType gives null and that is passed on.
 */
using Rentetor.ValleLia.TacticMap;
using Rentetor.ValleLia.TacticMap.Flow;
using Rentetor.Tools.FSM;
using Rentetor.Tools.References;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.StrategicMap
{
  internal class PrepareTacticMap : TransitionView
  {
    [SerializeField] private TacticMapFlowManager _flow;

    protected override System.Collections.IEnumerator GetRun()
    {
      var tilemap = FindObjectOfType<TilemapGraph>();
      yield return _flow.Prepare(tilemap);
    }
  }
}
