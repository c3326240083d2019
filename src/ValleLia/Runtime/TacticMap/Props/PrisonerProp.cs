using UnityEngine;

namespace Rentetor.ValleLia.TacticMap.Props
{
    /// <summary>The cage or ropes holding a prisoner, taken off when the prisoner is rescued.</summary>
    public class PrisonerProp : MonoBehaviour
    {
        public void DeactivateProp() => gameObject.SetActive(false);
    }
}
