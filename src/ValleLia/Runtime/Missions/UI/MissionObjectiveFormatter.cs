namespace Rentetor.ValleLia.Missions.UI
{
    /// <summary>Writes an objective's text as the mission under way gives it (turns left, details once done...).</summary>
    public abstract class MissionObjectiveFormatter : RentetorScriptableObject
    {
        public abstract string Format(MissionObjective objective);
    }
}
