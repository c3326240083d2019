using UnityEngine;
using Values;

namespace Rentetor.ValleLia.TacticMap.Statuses
{
    /// <summary>A shared list of statuses.</summary>
    [CreateAssetMenu(fileName = "StatusList", menuName = "ValleLia/TacticMap/StatusList")]
    public class StatusList : ListValue<Status>
    { }
}
