using System;
using UnityEngine;

namespace Rentetor.ValleLia.TacticMap
{
    /// <summary>The saved form of a vehicle: its id and where it stands.</summary>
    [Serializable]
    public struct VehicleInstanceData
    {
        public string id;
        public Vector3 position;

        public VehicleInstanceData(VehicleInstance vehicle)
        {
            id = vehicle.name;
            position = vehicle.transform.position;
        }
    }
}
