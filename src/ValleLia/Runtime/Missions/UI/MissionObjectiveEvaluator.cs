/*
 * Turns a mission objective into text by finding the first entry of the objective's type that has
 * a non-empty format (or details). It fills that entry with the context's remaining turns and
 * current turn.
 */
using System;
using System.Collections.Generic;
using Rentetor.ValleLia.TacticMap.Objectives;
using UnityEngine;

namespace Rentetor.ValleLia.Missions.UI
{
    /// <summary>
    /// The texts of the objectives by type: {0} is the number of turns left, {1} the current turn; the details are
    /// added once the objective is done.
    /// </summary>
    [CreateAssetMenu(fileName = "MissionObjectiveEvaluator", menuName = "ValleLia/Missions/MissionObjectiveEvaluator")]
    public class MissionObjectiveEvaluator : RentetorScriptableObject
    {
        [Serializable]
        private class Entry
        {
            public MissionObjectiveType type;
            public string format;
            public string details;
        }

        [SerializeField] private List<Entry> _entries = new List<Entry>();

        public bool TryFormat(MissionObjective objective, ObjectivesFormattingContext context, out string text)
        {
            // Entries with no format are skipped, so one entry of a type can give only details
            // while another gives the text.
            Entry entry = _entries.Find(e => e.type == objective.ObjectiveType && !string.IsNullOrEmpty(e.format));
            // For example, the format "Survive {0} turns (turn {1})" with 3 turns left on turn 2
            // gives "Survive 3 turns (turn 2)".
            text = entry != null ? string.Format(entry.format, context.RemainingTurns, context.CurrentTurn) : null;
            return entry != null;
        }

        public bool TryFormatDetails(MissionObjective objective, ObjectivesFormattingContext context, out string details)
        {
            // This lookup is separate from the one in TryFormat. If no entry of the type has
            // details, the method returns false with null details.
            Entry entry = _entries.Find(e => e.type == objective.ObjectiveType && !string.IsNullOrEmpty(e.details));
            details = entry != null ? string.Format(entry.details, context.RemainingTurns, context.CurrentTurn) : null;
            return entry != null;
        }
    }
}
