/*
 * Builds the display text for a mission objective. It fills a pooled formatting context with the
 * party's player sheets, the remaining and current turns, and the mission's random seed, then asks
 * the evaluator to format the objective. If the evaluator cannot, it falls back to the objective's
 * own formatting. Details are appended for succeeded objectives, and keywords are expanded last.
 */
using System.Collections.Generic;
using Rentetor.ValleLia.Characters;
using Rentetor.ValleLia.Characteristics;
using Rentetor.ValleLia.Missions;
using Rentetor.ValleLia.Missions.UI;
using Rentetor.ValleLia.StrategicMap;
using Rentetor.ValleLia.TacticMap.Flow;
using Rentetor.ValleLia.TacticMap.Objectives;
using Rentetor.Tools;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun
{
    public class ObjectiveFormatter : MissionObjectiveFormatter
    {
        [SerializeField] private PartySaveData _party;
        [SerializeField] private StrategicMapContext _strategicMapContext;
        [SerializeField] private TacticMapFlowManager _flow;
        [SerializeField] private MissionSheetReference _mission;
        [SerializeField] private MissionObjectiveEvaluator _evaluator;
        [SerializeField] private ObjectivesContextReference _objectivesContext;
        [SerializeField] private Characteristic _turnsCount;
        [SerializeField] private Formatter _formatter;
        [SerializeField] private string _separator = ": ";
        
        public override string Format(MissionObjective objective)
        {
            // The pooled player list and the formatting context are both released when Format
            // returns, so neither should be kept past this call.
            using var pooledPlayers = _party.PoolPlayers(out List<CharacterSheet> sheets);
            using ObjectivesFormattingContext formatting = ObjectivesFormattingContext.Pool(sheets);
            // The current turn counts as remaining: with a turn value of 10 on turn 3, 10 - 3 + 1
            // = 8.
            int initialRemainingTurns = objective.GetValue(_turnsCount) - _flow.Turns + 1;
            formatting.RemainingTurns = initialRemainingTurns;
            formatting.CurrentTurn = _flow.Turns;
            // The seed is derived from the mission referenced by _mission.
            int seed = _strategicMapContext.MissionRandomSeed(_mission.SafeGetObject());
            formatting.RandomSeed = seed;
            
            if (!_evaluator.TryFormat(objective, formatting, out string formattedText))
            {
                // Fallback when the evaluator cannot format this objective; it receives only the
                // remaining-turn count.
                formattedText = objective.Format(initialRemainingTurns);
            }
            
            // Details are appended only when an objectives context exists, reports this objective
            // as succeeded, and the evaluator supplies details for it.
            if (_objectivesContext.IsNotNull() && _objectivesContext.Object is { } context && 
                context.GetStatus(objective) == EObjectiveStatus.Succeeded &&
                _evaluator.TryFormatDetails(objective, formatting, out string details))
            {
                formattedText += _separator + details;
            }
            
            // Keyword expansion runs last, so it also covers the separator and the appended
            // details.
            formattedText = _formatter.ExpandKeywords(formattedText);
            return formattedText;
        }
    }
}
