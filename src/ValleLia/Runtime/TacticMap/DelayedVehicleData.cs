using System;
using Rentetor.ValleLia.SpecialActions;

namespace Rentetor.ValleLia.TacticMap
{
    /// <summary>The saved form of a vehicle called in that has not arrived yet.</summary>
    [Serializable]
    public struct DelayedVehicleData
    {
        public string vehicleId;
        public int turnsLeft;

        public DelayedVehicleData(DelayedVehicleInvocation invocation)
        {
            vehicleId = invocation.vehicleId;
            turnsLeft = invocation.turnsLeft;
        }
    }
}
