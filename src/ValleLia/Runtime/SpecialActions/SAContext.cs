using Rentetor.ValleLia.TacticMap;

namespace Rentetor.ValleLia.SpecialActions
{
    /// <summary>What a special action is used on.</summary>
    public class SAContext
    {
        public VehicleInstance vehicleTarget;
    }
}
