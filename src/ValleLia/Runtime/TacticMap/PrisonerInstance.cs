using UnityEngine;

namespace Rentetor.ValleLia.TacticMap
{
    /// <summary>A prisoner (POW) on the tactic map, waiting to be rescued. Its GameObject sits under the map's <see cref="TacticMapGraph"/>; its name is its id.</summary>
    public class PrisonerInstance : MonoBehaviour
    {
        [SerializeField] private PrisonerSheet _sheet;

        public PrisonerSheet Sheet => _sheet;
    }
}
