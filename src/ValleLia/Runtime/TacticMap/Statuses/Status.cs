using UnityEngine;

namespace Rentetor.ValleLia.TacticMap
{
    /// <summary>A status a unit can carry (stunned, hidden...); its asset name is its id.</summary>
    [CreateAssetMenu(fileName = "Status", menuName = "ValleLia/TacticMap/Status")]
    public class Status : RentetorScriptableObject
    {
        public string UniqueId => name;
    }
}
