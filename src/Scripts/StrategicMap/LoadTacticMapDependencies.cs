/*
 * Transition step that loads what tactic maps need. For each strategic node in the Selectable
 * state, it loads the dependencies of that node's mission. It then loads the player characters'
 * animation tables and finally waits on any routines that were started in parallel.
 */
using System.Collections;
using System.Collections.Generic;
using Rentetor.Tools;
using Rentetor.Tools.FSM;
using Rentetor.Helpers.Coroutines;
using Rentetor.ValleLia.Characters;
using Rentetor.ValleLia.StrategicMap;
using Rentetor.ValleLia.TacticMap;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.StrategicMap
{
  internal class LoadTacticMapDependencies : TransitionView
  {
    #region Serialized

    [SerializeField] private bool _loadInParallel = true;
    [SerializeField] private MissionSelectionController _controller;
    [SerializeField] private TacticMapFactory _tacticMapFactory;
    [SerializeField] private CharacterList _playerCharacters;

    #endregion


    protected override IEnumerator GetRun()
    {
      List<WaitForRentetorCoroutine> loadRoutines = null;
      // In parallel mode a pooled list collects the started routines. Otherwise loadRoutines stays
      // null, using accepts null, and each load is yielded in turn.
      using(_loadInParallel ? PoolableList<WaitForRentetorCoroutine>.Pool(out loadRoutines) : null)
      using (PoolableList<StrategicMapNode>.Pool(out var nodes))
      {
        _controller.FillNodes(nodes);

        foreach (var node in nodes)
        {
          if (!node.HasState(EStrategicNodeState.Selectable)) continue;
          var mission = node.GetMission();
          yield return LoadAppend(loadRoutines, _tacticMapFactory.LoadDependencies(mission));
        }

        yield return _playerCharacters.LoadAnimationTables();
        yield return CoroutineHelper.WaitForRoutines(loadRoutines);
      }
    }

    /// <summary>
    /// In sequential mode it returns the routine so the caller yields on it and waits. In parallel
    /// mode it starts the routine now, records it, and returns CoroutineHelper.Null so the caller
    /// moves on.
    /// </summary>
    private IEnumerator LoadAppend(List<WaitForRentetorCoroutine> routines, IEnumerator routine)
    {
      if (routines == null)
      {
        return routine;
      }
      
      routines.StartAndAddRoutine(routine);
      return CoroutineHelper.Null;
    }
  }
}
