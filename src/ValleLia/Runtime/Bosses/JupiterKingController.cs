using System.Collections;
using System.Collections.Generic;
using Rentetor.ValleLia.LevelBuilding;
using Rentetor.ValleLia.TacticMap;
using Rentetor.ValleLia.TacticMap.Flow;
using UnityEngine;

namespace Rentetor.ValleLia.Bosses.JupiterKing
{
    /// <summary>The Jupiter King fight: its phases in order, the next one coming when the boss falls; a tester can force the true ending.</summary>
    [CreateAssetMenu(fileName = "JupiterKingController", menuName = "ValleLia/Bosses/JupiterKingController")]
    public class JupiterKingController : RentetorScriptableObject
    {
        [SerializeField] private bool _forceTrueEnding;
        [SerializeField] private TacticMapFlowManager _flow;
        [SerializeField] private List<BossSheet> _phases = new List<BossSheet>();

        public bool ForceTrueEnding { get => _forceTrueEnding; set => _forceTrueEnding = value; }

        /// <summary>The fallen boss rises as its next phase, at full HP.</summary>
        public IEnumerator PhaseTransition()
        {
            if (!_flow.TacticMap.TryGetBoss(out BossInstance boss)) yield break;
            int next = _phases.IndexOf(boss.Sheet) + 1;
            if (next > 0 && next < _phases.Count) boss.Unit.SetNextPhase(_phases[next]);
            yield return null;
        }
    }
}
