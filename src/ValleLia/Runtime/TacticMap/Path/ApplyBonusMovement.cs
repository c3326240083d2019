/*
 * Records a bonus move, tagged with the flow's turn count, for each unit whose path ends on a node
 * holding a Trampoline module, and publishes that landing as the current interactible context.
 */
using System.Collections;
using System.Collections.Generic;
using Rentetor.ValleLia.TacticMap.Flow;
using Rentetor.ValleLia.TacticMap.Props;
using UnityEngine;

namespace Rentetor.ValleLia.TacticMap.Path
{
    /// <summary>After a path, a unit that lands on a trampoline wins a bonus movement; counted by turn.</summary>
    [CreateAssetMenu(fileName = "ApplyBonusMovement", menuName = "ValleLia/TacticMap/PathPostProcess/ApplyBonusMovement")]
    public class ApplyBonusMovement : PathPostProcessor
    {
        [SerializeField] private TacticMapFlowManager _flow;
        [SerializeField] private InteractibleContextReference _interaction;

        /// <summary>
        /// Holds one entry per landing, not per unit, and keeps entries from past turns, so
        /// counting has to filter by turn.
        /// </summary>
        private readonly List<(CharacterInstance unit, int turn)> _bonuses = new List<(CharacterInstance, int)>();

        /// <summary>
        /// If a unit landed on trampolines twice while Turns is 3, this gives 2; once Turns reaches
        /// 4, it gives 0.
        /// </summary>
        public int GetBonusesWonThisTurn(CharacterInstance unit) => _bonuses.FindAll(b => b.unit == unit && b.turn == _flow.Turns).Count;

        protected override bool PostProcess(PathContext context, out IEnumerator postProcess)
        {
            postProcess = null;
            if (!context.Graph.TryFindPropModule(context.Target, out Trampoline _)) return false;
            // Drops entries whose unit now compares as null before the new landing is added.
            _bonuses.RemoveAll(b => b.unit == null);
            _bonuses.Add((context.Unit, _flow.Turns));
            _interaction.SetObject(new InteractibleContext(context.Graph, context.Unit, context.Target));
            return false;
        }
    }
}
