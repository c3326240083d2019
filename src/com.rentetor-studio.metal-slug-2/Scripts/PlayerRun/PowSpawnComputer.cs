/*
 * Decides whether a POW prisoner may spawn on a tactic map graph. MaxRemainingPOWs subtracts the
 * POWs already on the graph from a cap, taken from a per-mission override table or else an
 * objective-pair table, each chosen by difficulty with a serialized default. CanSpawnPOW then
 * rolls a percentage that falls with every POW spawned and rises with every room reported through
 * NoSpawns, combining saved campaign counts with the graph's own.
 */
using Rentetor.ValleLia.Difficulty;
using Rentetor.ValleLia.LevelBuilding;
using Rentetor.ValleLia.Missions;
using Rentetor.ValleLia.TacticMap;
using Rentetor.ValleLia.TacticMap.Objectives;
using Rentetor.Tools;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun
{
    public class PowSpawnComputer : PrisonerSpawnComputer
    {
        [Header("Save")]
        [SerializeField]
        private CampaignRunData _campaignData;

        [Header("Data")]
        [SerializeField]
        private PrisonerSheet _powSheet;

        [SerializeField]
        private ObjectivesContextReference _objectives;

        [Header("Default values")]
        [SerializeField]
        private SSpawnProbability _probability;

        [SerializeField]
        private MaxPowPerMissionTable _defaultMaxPow;

        [SerializeField]
        private OverrideMaxPowPerMissionTable _defaultOverrideMaxPow;

        [Header("Difficulty Tables")]
        [SerializeField]
        private PowSpawnProbabilityDifficultyTable _probabilityDifficultyTable;

        [SerializeField]
        private MaxPowPerMissionDifficultyTable _maxPowDifficultyTable;

        [SerializeField]
        private OverrideMaxPowPerMissionDifficultyTable _overrideMaxPowDifficultyTable;

        public override int MaxRemainingPOWs(TacticMapGraph graph)
        {
            var maxPOWs = MaxPOWs(graph);
            var totalPrisonersCounter = graph.CountPrisoners(_powSheet);
            // Clamped at 0, so a graph already holding more POWs than the cap reports none left
            // rather than a negative count.
            return Mathf.Max(maxPOWs - totalPrisonersCounter, 0);
        }

        public override bool CanSpawnPOW(TacticMapGraph graph)
        {
            if(MaxRemainingPOWs(graph) <= 0)
                return false;

            return RandomHelper.Roll100(Probability(graph));
        }

        public override void NoSpawns(TacticMapGraph graph)
        {
            // Probability reads this per-graph counter, so each room without a POW raises the next
            // chance.
            graph.RoomsWithoutPowSpawn++;
        }

        private int MaxPOWs(TacticMapGraph graph)
        {
            // A mission-specific override, when one exists, takes precedence over the
            // objective-based cap.
            if(graph.Mission().IsNotNull())
            {
                if(!_overrideMaxPowDifficultyTable.TryGet(out var overrideTable))
                {
                    overrideTable = _defaultOverrideMaxPow;
                }

                if(overrideTable.TryGetMaxPows(graph.Mission(), out int maxPOWs))
                    return maxPOWs;
            }

            // When no override matched and there is no objectives context, the cap is 0, so
            // CanSpawnPOW refuses.
            if(_objectives.IsNull() || _objectives.Object == null)
                return 0;

            if(!_maxPowDifficultyTable.TryGet(out var table))
            {
                table = _defaultMaxPow;
            }

            // Absent objectives become null, which matches table entries whose objective is left
            // empty.
            MissionObjectiveType main = _objectives.Object.MainObjective?.ObjectiveType;
            MissionObjectiveType secondary = _objectives.Object.SecondaryObjective?.ObjectiveType;

            return table.MaxPows(main, secondary);
        }

        private int Probability(TacticMapGraph graph)
        {
            if(!_probabilityDifficultyTable.TryGet(out SSpawnProbability probability))
            {
                probability = _probability;
            }

            var initialProbability = probability.initialSpawnProbability;

            _campaignData.GetPowsSpawn(out int totalPrisoners, out int spawnsWithoutPow);

            totalPrisoners += graph.CountPrisoners(_powSheet);
            spawnsWithoutPow += graph.RoomsWithoutPowSpawn;

            // For example, with initial 30, decrease 10 and increase 5, plus 2 POWs and 3 rooms
            // without one, the result is 30 - 20 + 15 = 25 percent.
            int final = initialProbability - (totalPrisoners * probability.decreaseOnSpawn) + (spawnsWithoutPow * probability.increaseIfNoSpawn);

            return Mathf.Clamp(final, 0, 100);
        }

        [System.Serializable]
        public struct SSpawnProbability
        {
            public int initialSpawnProbability;
            public int decreaseOnSpawn;
            public int increaseIfNoSpawn;
        }
    }
}
