using UnityEngine;

namespace Rentetor.ValleLia.TacticMap
{
    /// <summary>A vehicle on the tactic map. Its GameObject sits under the map's <see cref="TacticMapGraph"/>; its name is its id.</summary>
    public class VehicleInstance : MonoBehaviour
    {
    }
}
