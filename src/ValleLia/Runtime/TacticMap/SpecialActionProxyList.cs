using UnityEngine;
using Values;

namespace Rentetor.ValleLia.TacticMap
{
    /// <summary>A list of special actions (the strategic assets the party can use...).</summary>
    [CreateAssetMenu(fileName = "SpecialActionProxyList", menuName = "ValleLia/TacticMap/SpecialActionProxyList")]
    public class SpecialActionProxyList : ListValue<SpecialActionProxy>
    { }
}
