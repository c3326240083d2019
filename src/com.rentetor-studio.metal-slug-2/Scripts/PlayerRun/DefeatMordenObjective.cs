/*
 * Objective computer for the multi-phase final boss objective on the tactic map, reading the
 * current mission and boss from the flow manager's graph. TryEvaluate relies on
 * CanActivateNextPhase, so the objective stays locked through earlier phases and completes only
 * when no further phase follows. The file also exposes the boss as the objective's entity and
 * supplies a localized description, acting only for the configured objective type.
 */
using Rentetor.ValleLia.Bosses.JupiterKing;
using Rentetor.ValleLia.LevelBuilding;
using Rentetor.ValleLia.Missions;
using Rentetor.ValleLia.PlayerRun.Narration;
using Rentetor.ValleLia.TacticMap;
using Rentetor.ValleLia.TacticMap.Flow;
using Rentetor.ValleLia.TacticMap.Objectives;
using Rentetor.Tools.Localization;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun
{
    [CreateAssetMenu(fileName = "DefeatMordenObjective", menuName = "MetalSlug/TacticMap/Objectives/DefeatMordenObjective")]
    public class DefeatMordenObjective : MissionObjectiveComputer
    {
        [SerializeField]
        private TacticMapFlowManager _flow;

        [SerializeField]
        private MissionObjectiveType _defeatMorden;

        [SerializeField]
        private BossSheet _phase1;
        [SerializeField]
        private BossSheet _phase2;

        [SerializeField]
        private JupiterKingController _controller;

        [SerializeField]
        private DialogCondition _phase3Condition;

        [SerializeField]
        private LocalizedStringHandler _localizedDescription;

        /// <summary>
        /// True only for a dead boss in a mission that carries this objective. Phase 1's sheet
        /// always advances, while phase 2's advances only if the controller forces the true ending
        /// or the phase 3 dialog condition holds.
        /// </summary>
        public bool CanActivateNextPhase()
        {
            TacticMapGraph graph = _flow.TacticMap;
            MissionSheet mission = graph.Mission();

            if(mission.IsNull() || !mission.HasObjectiveOfType(_defeatMorden))
                return false;

            if(!graph.TryGetBoss(out BossInstance boss) || boss.Alive)
                return false;

            if(boss.Sheet == _phase1)
                return true;

            return boss.Sheet == _phase2 && (_controller.ForceTrueEnding || _phase3Condition.IsValid);
        }

        protected override bool TryEvaluate(MissionObjective objective, out EObjectiveStatus status)
        {
            TacticMapGraph graph = _flow.TacticMap;

            if(objective.ObjectiveType != _defeatMorden || !graph.TryGetBoss(out BossInstance boss))
            {
                status = EObjectiveStatus.Locked;
                return false;
            }

            if(boss.Alive)
            {
                status = EObjectiveStatus.Locked;
            }
            else
            {
                // A defeated boss that still has a next phase leaves the objective locked, so only
                // the last phase's defeat marks it completed.
                status = CanActivateNextPhase() ? EObjectiveStatus.Locked : EObjectiveStatus.Completed;
            }

            return true;
        }

        public override bool TryGetObjectiveEntity(MissionObjective objective, out SEntity entity)
        {
            if(objective.ObjectiveType != _defeatMorden)
                return base.TryGetObjectiveEntity(objective, out entity);

            // The TryGetBoss result is not checked here; success is judged from the resulting
            // entity's isEmpty flag instead.
            _flow.TacticMap.TryGetBoss(out BossInstance boss);

            entity = boss;

            return !entity.isEmpty;
        }

        public override bool TryFormat(MissionObjective objective, ObjectivesFormattingContext context, out string formattedText)
        {
            if(objective.ObjectiveType != _defeatMorden)
            {
                formattedText = null;
                return false;
            }
                
            formattedText = _localizedDescription.GetLocalizedString(false);
            return true;
        }
    }
}
