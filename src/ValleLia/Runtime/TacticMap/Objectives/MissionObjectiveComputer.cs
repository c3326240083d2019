using Rentetor.ValleLia.Missions;
using Rentetor.ValleLia.TacticMap.Flow;

namespace Rentetor.ValleLia.TacticMap.Objectives
{
    /// <summary>Decides the status of the objectives of its kind as the mission goes, the entity they point at and their text.</summary>
    public abstract class MissionObjectiveComputer : RentetorScriptableObject
    {
        /// <summary>The status of <paramref name="objective"/>, when this computer decides it.</summary>
        public bool Evaluate(MissionObjective objective, out EObjectiveStatus status) => TryEvaluate(objective, out status);

        protected abstract bool TryEvaluate(MissionObjective objective, out EObjectiveStatus status);

        public virtual bool TryGetObjectiveEntity(MissionObjective objective, out SEntity entity)
        {
            entity = default;
            return false;
        }

        /// <summary>The objective's text, when this computer writes it (none by default: the formatter's table gives it).</summary>
        public virtual bool TryFormat(MissionObjective objective, ObjectivesFormattingContext context, out string formattedText)
        {
            formattedText = null;
            return false;
        }
    }
}
