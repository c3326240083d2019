namespace Rentetor.ValleLia.TacticMap
{
    /// <summary>A special action being used: the action (a strategic asset...) and what it is used on.</summary>
    public class SAContext
    {
        public SpecialActionProxy selectedSpecialAction;
        public VehicleInstance vehicleTarget;
    }
}
