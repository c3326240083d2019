using System;

namespace Rentetor.ValleLia.SpecialActions
{
    /// <summary>A vehicle called in by a special action, arriving on the map after some turns.</summary>
    [Serializable]
    public class DelayedVehicleInvocation
    {
        public string vehicleId;
        public int turnsLeft;
    }
}
