using UnityEngine;

namespace Rentetor.ValleLia.TacticMap
{
    /// <summary>A prisoner (POW) on the tactic map, waiting to be rescued. Its GameObject sits under the map's <see cref="TacticMapGraph"/>; its name is its id.</summary>
    public class PrisonerInstance : MonoBehaviour
    {
    }
}
