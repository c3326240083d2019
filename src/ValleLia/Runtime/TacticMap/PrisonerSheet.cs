using UnityEngine;

namespace Rentetor.ValleLia.TacticMap
{
    /// <summary>A kind of prisoner met on the tactic map (a POW...).</summary>
    [CreateAssetMenu(fileName = "PrisonerSheet", menuName = "ValleLia/TacticMap/PrisonerSheet")]
    public class PrisonerSheet : RentetorScriptableObject
    {
    }
}
